<%@ Page Language="C#" Inherits="t__quarimex_tra_xxls" %>
<!DOCTYPE html>
<html>
<head><title>Transaccion</title></head>
<body>
  <p>Archivo de trabajo: <%= HttpUtility.HtmlEncode(Session["SG_archi"]) %></p>
  <a id="continuar" href="quarimex_tra_xlsfrm.aspx">Continuar</a>
</body>
</html>
