<%@ Page Language="C#" Inherits="_quarimex_tra_frm" %>
<!DOCTYPE html>
<html>
<head><title>Hoja de Captura</title></head>
<body>
  <form id="form1" runat="server">
    <h3>Hoja de Captura</h3>
    <p><asp:Label ID="lblmens" runat="server" /></p>
    <p>Registro: <asp:TextBox ID="txtid" runat="server" Columns="5" />
       Valores (separados por comas): <asp:TextBox ID="txtxreg" runat="server" Columns="40" /></p>
    <p>
      <asp:LinkButton ID="lnk1" runat="server" CommandArgument="quarimex_tra_xxlsins.aspx" OnCommand="lnk_Command" Text="Insertar" />
      <asp:LinkButton ID="lnk2" runat="server" CommandArgument="quarimex_tra_xlsenv.aspx" OnCommand="lnk_Command" Text="Enviar" />
      <asp:LinkButton ID="lnk3" runat="server" CommandArgument="quarimex_tra_xlsenv_i.aspx" OnCommand="lnk_Command" Text="En Proceso" />
      <asp:LinkButton ID="lnk4" runat="server" CommandArgument="quarimex_tra_xlssegi.aspx" OnCommand="lnk_Command" Text="Seguimientos" />
      <asp:LinkButton ID="lnk5" runat="server" CommandArgument="quarimex_tra_xlsactrep.aspx" OnCommand="lnk_Command" Text="Reportes" />
      <asp:LinkButton ID="lnk6" runat="server" CommandArgument="quarimex_tra_xlsfenv_ir.aspx" OnCommand="lnk_Command" Text="Formatos" />
    </p>
  </form>
  <iframe id="archivo" src="quarimex_tra_pdvfrm.aspx" width="100%" height="400" frameborder="0"></iframe>
</body>
</html>
