<%@ Page Language="C#" Inherits="_quarimex_tra_frm" %>
<!DOCTYPE html>
<html>
<head><title>Punto de Venta</title></head>
<body>
  <form id="form1" runat="server">
    <h3>Punto de Venta</h3>
    <p><asp:Label ID="lblmens" runat="server" /></p>
    <p>Registro: <asp:TextBox ID="txtid" runat="server" Columns="5" />
       Valores (separados por comas): <asp:TextBox ID="txtxreg" runat="server" Columns="40" /></p>
    <p>
      <asp:LinkButton ID="lnk1" runat="server" CommandArgument="quarimex_tra_xpdvmodi.aspx" OnCommand="lnk_Command" Text="Modificar y Validar" />
      <asp:LinkButton ID="lnk2" runat="server" CommandArgument="quarimex_tra_xpdvenv.aspx" OnCommand="lnk_Command" Text="Enviar" />
      <asp:LinkButton ID="lnk3" runat="server" CommandArgument="quarimex_tra_elim.aspx" OnCommand="lnk_Command" Text="Eliminar" />
      <asp:LinkButton ID="lnk4" runat="server" CommandArgument="quarimex_tra_xmodi.aspx" OnCommand="lnk_Command" Text="Modificar y Aplicar" />
    </p>
  </form>
  <iframe id="archivo" src="quarimex_tra_pdvfrm.aspx" width="100%" height="400" frameborder="0"></iframe>
</body>
</html>
