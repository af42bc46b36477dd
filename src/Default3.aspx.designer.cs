public partial class _Default3
{
    protected global::System.Web.UI.WebControls.Table Tab_menu;
    protected global::System.Web.UI.WebControls.Table Tab_apl;
}
