public partial class t__quarimex_tra_hmen
{
    protected global::System.Web.UI.WebControls.Label lblsistem;
}
