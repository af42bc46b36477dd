public partial class _quarimex_tra_frm
{
    protected global::System.Web.UI.WebControls.Label lblmens;
    protected global::System.Web.UI.WebControls.TextBox txtid;
    protected global::System.Web.UI.WebControls.TextBox txtxreg;
}
