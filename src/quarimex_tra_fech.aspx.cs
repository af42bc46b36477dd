/*
 * Date-picker popup. The Calendar's chosen date is kept in view state and shown in a label. Each
 * selection refills G_scrip with a script whose fn_funfech writes that date into the opener
 * window's form1 field named by the e_napl query value, then closes the window. Double-clicking
 * the calendar calls that function.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;

public partial class t__quarimex_tra_fech : System.Web.UI.Page
{
    string e_napl;

    public string[] G_scrip = new string[10];

    protected void Page_Load(object sender, EventArgs e)
    {
        Header.Title = " Calendario ";
        Calfech.Attributes.Add("ondblclick", "fn_funfech();");

        // This is read on every request, including postbacks. Page_Load runs before the
        // SelectionChanged handler, so e_napl is set by the time the script is built. A missing
        // value formats as "" and becomes "XXX".
        e_napl         = string.Format("{0}", Request.QueryString["e_napl"]);
        if (e_napl.Length.Equals(0)) { e_napl= "XXX"; }

        if (!IsPostBack)
        {
            //Asignar la fecha seleccionada al control Label
            this.ViewState["LV_fech"] = Calfech.SelectedDate.ToShortDateString();
             Label1.Text = string.Format("{0}", this.ViewState["LV_fech"]);
        }
    }

    //Evento SelectionChanged del control Calendar
    protected void Calfech_SelectionChanged(object sender, EventArgs e)
    {

        //Agregar al Viewstate
        this.ViewState["LV_fech"] = Calfech.SelectedDate.ToShortDateString();

       G_scrip[1] = "<script language='JavaScript'> \n";
       G_scrip[2] = "<!-- \n";
       G_scrip[3] = " function fn_funfech() { \n"; 
       // JavaScriptStringEncode with true wraps the name in double quotes, so e_napl "txtfech"
       // yields window.opener.form1["txtfech"].
       G_scrip[4] = " window.opener.form1[" + HttpUtility.JavaScriptStringEncode(e_napl, true) + "].value='" + string.Format("{0}", this.ViewState["LV_fech"] ) + "';\n";
       G_scrip[5] = " self.close(); \n";
       G_scrip[6] = " }\n";
       G_scrip[7] = "--> \n";
       G_scrip[8] = "</script> \n";

        //Mostrar la fecha en el control Label
        this.DataBind();
        Label1.Text = string.Format("{0}", this.ViewState["LV_fech"]);
   }
}
