public partial class _quarimex_tra_xlssegi
{
    protected global::System.Web.UI.WebControls.LinkButton lnkmenu;
    protected global::System.Web.UI.WebControls.LinkButton lnkregr;
    protected global::System.Web.UI.WebControls.LinkButton lnkacce;
    protected global::System.Web.UI.WebControls.LinkButton lnkelim;
    protected global::System.Web.UI.WebControls.Label lbltran;
    protected global::System.Web.UI.WebControls.Label lbloper;
    protected global::System.Web.UI.WebControls.Label lblemp;
    protected global::System.Web.UI.WebControls.ListBox lstseg;
}
