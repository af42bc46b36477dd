<%@ Page Language="C#" Inherits="_quarimex_tra_txfliprep_i" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="refresh" content="5" /><title>Procesando</title></head>
<body>
  <div id="body"><%# LX_body %></div>
</body>
</html>
