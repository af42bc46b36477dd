<%@ Page Language="C#" Inherits="t__quarimex_tra_hmen" %>
<!DOCTYPE html>
<html>
<head><title>Inicio</title></head>
<body>
  <form id="form1" runat="server">
    <div id="body"><%# LX_body %></div>
    <p><asp:Label ID="lblsistem" runat="server" /></p>
    <asp:ImageButton ID="imbinicio" runat="server" ImageUrl="../$di/$def/$bot/Boton-Menu.png" AlternateText="Inicio" OnClick="imbinicio_Click" />
  </form>
</body>
</html>
