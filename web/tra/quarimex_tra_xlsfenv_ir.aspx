<%@ Page Language="C#" Inherits="t__quarimex_tra_xlsfenv_ir" %>
<!DOCTYPE html>
<html>
<head><title>Lista</title></head>
<body>
  <form id="form1" runat="server">
    <asp:LinkButton ID="lnkmenu" runat="server" OnClick="lnkmenu_Click" />
    <asp:LinkButton ID="lnkregr" runat="server" OnClick="lnkregr_Click" />
    <asp:LinkButton ID="lnkacce" runat="server" OnClick="lnkacce_Click" />
    <asp:LinkButton ID="lnkelim" runat="server" OnClick="lnkelim_Click" />
    <p><asp:Label ID="lbltran" runat="server" /> <asp:Label ID="lbloper" runat="server" /></p>
    <p><asp:Label ID="lblemp" runat="server" /></p>
    <asp:ListBox ID="lstseg" runat="server" Rows="10" OnSelectedIndexChanged="lstseg_SelectedIndexChanged" />
    <div id="body"><%# LX_body %></div>
  </form>
</body>
</html>
