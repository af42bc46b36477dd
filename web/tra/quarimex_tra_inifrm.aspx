<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head><title>Inicio</title></head>
<body><p>Selecciona una operacion del menu.</p><a href="Default3.aspx" target="_top">Menu Principal</a></body>
</html>
