public partial class _quarimex_tra_pdvfrm
{
    protected global::System.Web.UI.WebControls.PlaceHolder photit;
    protected global::System.Web.UI.WebControls.PlaceHolder pholista;
    protected global::System.Web.UI.WebControls.PlaceHolder phosum;
    protected global::System.Web.UI.WebControls.PlaceHolder pholet;
    protected global::System.Web.UI.WebControls.PlaceHolder phopie;
}
