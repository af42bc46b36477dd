<%@ Page Language="C#" Inherits="_Default3" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>quarimex</title></head>
<body>
  <form id="form1" runat="server">
    <table><tr>
      <td valign="top">
        <asp:Table ID="Tab_menu" runat="server"><asp:TableRow><asp:TableCell VerticalAlign="Top">
          <iframe id="menu" src="quarimex_tra_tiptree.aspx" width="240" height="620" frameborder="0"></iframe>
        </asp:TableCell></asp:TableRow></asp:Table>
      </td>
      <td valign="top">
        <asp:Table ID="Tab_apl" runat="server"><asp:TableRow><asp:TableCell VerticalAlign="Top">
          <iframe id="apl" name="apl" src="quarimex_tra_hmen.aspx" width="1000" height="620" frameborder="0"></iframe>
        </asp:TableCell></asp:TableRow></asp:Table>
      </td>
    </tr></table>
  </form>
</body>
</html>
