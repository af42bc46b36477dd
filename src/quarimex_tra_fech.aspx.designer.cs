public partial class t__quarimex_tra_fech
{
    protected global::System.Web.UI.WebControls.Calendar Calfech;
    protected global::System.Web.UI.WebControls.Label Label1;
}
