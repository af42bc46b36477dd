<%@ Page Language="C#" Inherits="_quarimex_tra_xelim" %>
<!DOCTYPE html>
<html>
<head><title>Transaccion</title></head>
<body>
  <p id="mens"><%= HttpUtility.HtmlEncode(Session["SG_mens"]) %></p>
  <a id="regresar" href="quarimex_tra_xpdvfrm.aspx">Regresar</a>
</body>
</html>
