<%@ Page Language="C#" Inherits="_quarimex_tra_frm" %>
<!DOCTYPE html>
<html>
<head><title>Envio de Archivo</title></head>
<body>
  <form id="form1" runat="server">
    <h3>Envio de Archivo</h3>
    <p><asp:Label ID="lblmens" runat="server" /></p>
    <p>Registro: <asp:TextBox ID="txtid" runat="server" Columns="5" />
       Valores (separados por comas): <asp:TextBox ID="txtxreg" runat="server" Columns="40" /></p>
    <p>
      <asp:LinkButton ID="lnk1" runat="server" CommandArgument="quarimex_tra_xflienv_i.aspx" OnCommand="lnk_Command" Text="Enviar" />
      <asp:LinkButton ID="lnk2" runat="server" CommandArgument="quarimex_tra_xflivali_i.aspx" OnCommand="lnk_Command" Text="Validar" />
      <asp:LinkButton ID="lnk3" runat="server" CommandArgument="quarimex_tra_xfliactrep_i.aspx" OnCommand="lnk_Command" Text="Reporte" />
      <asp:LinkButton ID="lnk4" runat="server" CommandArgument="quarimex_tra_xprep_i.aspx" OnCommand="lnk_Command" Text="Preparar" />
    </p>
  </form>
  <iframe id="archivo" src="quarimex_tra_pdvfrm.aspx" width="100%" height="400" frameborder="0"></iframe>
</body>
</html>
