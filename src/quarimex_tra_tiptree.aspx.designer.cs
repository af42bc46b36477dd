public partial class _quarimex_tra_tiptree
{
    protected global::System.Web.UI.WebControls.Menu men_rec;
    protected global::System.Web.UI.WebControls.TreeView tre_menu;
    protected global::System.Web.UI.WebControls.Label lbltem;
    protected global::System.Web.UI.WebControls.Label lbluser;
    protected global::System.Web.UI.WebControls.LinkButton lnk_salida;
}
