<%@ Page Language="C#" Inherits="_quarimex_tra_xent" %>
<!DOCTYPE html>
<html>
<head><title>Transaccion</title></head>
<body>
  <p>Archivo de trabajo: <%= HttpUtility.HtmlEncode(Session["SG_archi"]) %></p>
  <a id="continuar" href="quarimex_tra_xflifrm.aspx">Continuar</a>
</body>
</html>
