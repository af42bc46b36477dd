<%@ Page Language="C#" Inherits="t__quarimex_tra_xmodi" %>
<!DOCTYPE html>
<html>
<head><title>Transaccion</title></head>
<body>
  <p id="mens"><%= HttpUtility.HtmlEncode(Session["SG_mens"]) %></p>
  <a id="regresar" href="quarimex_tra_xpdvfrm.aspx">Regresar</a>
</body>
</html>
