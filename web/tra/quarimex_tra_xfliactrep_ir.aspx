<%@ Page Language="C#" Inherits="_quarimex_tra_frm" %>
<!DOCTYPE html>
<html>
<head><title>Reporte</title></head>
<body>
  <form id="form1" runat="server">
    <h3>Reporte</h3>
    <p><asp:Label ID="lblmens" runat="server" /></p>
    <p>Registro: <asp:TextBox ID="txtid" runat="server" Columns="5" />
       Valores (separados por comas): <asp:TextBox ID="txtxreg" runat="server" Columns="40" /></p>
    <p>
      <asp:LinkButton ID="lnk1" runat="server" CommandArgument="quarimex_tra_xflifrm.aspx" OnCommand="lnk_Command" Text="Regresar" />
    </p>
  </form>
  <iframe id="archivo" src="quarimex_tra_pdvfrm.aspx" width="100%" height="400" frameborder="0"></iframe>
</body>
</html>
