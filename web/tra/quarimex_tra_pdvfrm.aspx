<%@ Page Language="C#" Inherits="_quarimex_tra_pdvfrm" %>
<!DOCTYPE html>
<html>
<head><title>Forma</title></head>
<body>
  <form id="form1" runat="server">
    <asp:PlaceHolder ID="photit" runat="server" />
    <asp:PlaceHolder ID="pholista" runat="server" />
    <asp:PlaceHolder ID="phosum" runat="server" />
    <asp:PlaceHolder ID="pholet" runat="server" />
    <asp:PlaceHolder ID="phopie" runat="server" />
  </form>
</body>
</html>
