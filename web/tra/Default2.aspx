<%@ Page Language="C#" Inherits="t__Default2" %>
<!DOCTYPE html>
<html>
<head><title>Vistas</title></head>
<body>
  <form id="form1" runat="server">
    <asp:Button ID="Button1" runat="server" Text="Pagina Uno" OnClick="Button1_Click" />
    <asp:Button ID="Button2" runat="server" Text="Pagina Dos" OnClick="Button2_Click" />
    <asp:MultiView ID="MultiView1" runat="server" ActiveViewIndex="0">
      <asp:View ID="View1" runat="server"><p id="vista">Vista Uno</p></asp:View>
      <asp:View ID="View2" runat="server"><p id="vista">Vista Dos</p></asp:View>
    </asp:MultiView>
  </form>
</body>
</html>
