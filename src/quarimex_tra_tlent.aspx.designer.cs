public partial class _quarimex_tra_tlent
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
