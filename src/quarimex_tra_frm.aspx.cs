using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

// Marcos de captura (cmpfrm, cmpfrm2, xflifrm, txflifrm, xlsfrm, xlisfrm, xpdvfrm, xfliactrep_ir,
// txfliactrep_ir): muestran el mensaje de la ultima accion y llevan el registro capturado a la
// pagina de cada accion (CommandArgument de su liga).
public partial class _quarimex_tra_frm : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        lblmens.Text = HttpUtility.HtmlEncode(string.Format("{0}", Session["SG_mens"]));
    }

    protected void lnk_Command(object sender, CommandEventArgs e)
    {
        Session["SG_id"] = txtid.Text;
        Session["SG_xreg"] = txtxreg.Text;
        Response.Redirect(string.Format("{0}", e.CommandArgument));
    }
}
