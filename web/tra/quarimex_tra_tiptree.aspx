<%@ Page Language="C#" Inherits="_quarimex_tra_tiptree" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Menu</title></head>
<body>
  <form id="form1" runat="server">
    <p><asp:Label ID="lbluser" runat="server" /> <asp:LinkButton ID="lnk_salida" runat="server" OnClick="lnk_salida_Click" /></p>
    <asp:Menu ID="men_rec" runat="server" OnMenuItemClick="men_rec_MenuItemClick" />
    <asp:TreeView ID="tre_menu" runat="server" ExpandDepth="3" OnSelectedNodeChanged="tre_menu_SelectedNodeChanged" />
    <p><asp:Label ID="lbltem" runat="server" /></p>
  </form>
</body>
</html>
