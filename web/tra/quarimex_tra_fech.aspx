<%@ Page Language="C#" Inherits="t__quarimex_tra_fech" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Calendario</title></head>
<body>
  <%# G_scrip[1] %><%# G_scrip[2] %><%# G_scrip[3] %><%# G_scrip[4] %><%# G_scrip[5] %><%# G_scrip[6] %><%# G_scrip[7] %><%# G_scrip[8] %>
  <form id="form1" runat="server">
    <asp:Calendar ID="Calfech" runat="server" OnSelectionChanged="Calfech_SelectionChanged" />
    <p><asp:Label ID="Label1" runat="server" /></p>
  </form>
</body>
</html>
