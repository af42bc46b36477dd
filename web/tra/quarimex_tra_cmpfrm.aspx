<%@ Page Language="C#" Inherits="_quarimex_tra_frm" %>
<!DOCTYPE html>
<html>
<head><title>Archivo 1</title></head>
<body>
  <form id="form1" runat="server">
    <h3>Archivo 1</h3>
    <p><asp:Label ID="lblmens" runat="server" /></p>
    <p>Registro: <asp:TextBox ID="txtid" runat="server" Columns="5" />
       Valores (separados por comas): <asp:TextBox ID="txtxreg" runat="server" Columns="40" /></p>
    <p>
      <asp:LinkButton ID="lnk1" runat="server" CommandArgument="quarimex_tra_xcmpmod.aspx" OnCommand="lnk_Command" Text="Modificar" />
      <asp:LinkButton ID="lnk2" runat="server" CommandArgument="quarimex_tra_xcmpval.aspx" OnCommand="lnk_Command" Text="Validar" />
      <asp:LinkButton ID="lnk3" runat="server" CommandArgument="quarimex_tra_cmpfrm2.aspx" OnCommand="lnk_Command" Text="Archivo 2" />
    </p>
  </form>
  <iframe id="archivo" src="quarimex_tra_pdvfrm.aspx" width="100%" height="400" frameborder="0"></iframe>
</body>
</html>
