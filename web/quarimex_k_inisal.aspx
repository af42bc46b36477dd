<%@ Page Language="C#" %>
<%-- Stand-in for the product's sign-in (not the real one): takes a user number and checks no
     password; sets the session values the pages read and goes to the home page. --%>
<script runat="server">
    protected void btnentrar_Click(object sender, EventArgs e)
    {
        string L_nusr = txtnusr.Text.Trim();
        if (!System.Text.RegularExpressions.Regex.IsMatch(L_nusr, "^[0-9]+$"))
        {
            lblmens.Text = "Necesitas Capturar tu Numero de Usuario";
            return;
        }
        Session["SG_nusr"] = L_nusr;
        Session["SG_cusr"] = L_nusr;
        Session["SG_user"] = "Usuario " + L_nusr;
        Session["SG_nomu"] = "Usuario " + L_nusr;
        Response.Redirect("tra/Default3.aspx");
    }
</script>
<!DOCTYPE html>
<html>
<head><title>Entrada</title></head>
<body>
  <form id="form1" runat="server">
    <p>Numero de Usuario: <asp:TextBox ID="txtnusr" runat="server" />
       <asp:Button ID="btnentrar" runat="server" Text="Entrar" OnClick="btnentrar_Click" /></p>
    <p><asp:Label ID="lblmens" runat="server" /></p>
  </form>
</body>
</html>
