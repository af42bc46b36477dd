<%@ Page Language="C#" Inherits="t__quarimex_tra_xxx" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
  <form id="form1" runat="server"><p>Catalogo</p></form>
</body>
</html>
