/*
 * Lists the tracking entries for the current operation and file, and lets the user open or delete
 * one. Page_Load hands off to A1_Principio, which reads the session, builds the button images and
 * labels, and binds the page. On the first request it fills lstseg through X0_Seguimiento and
 * fetches a body value through W3_SQLString. On postbacks it restores that value from ViewState
 * instead. The delete button runs a procedure and then refills the list. The menu button runs a
 * drop procedure on the file name before it redirects.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class _quarimex_tra_xlssegi : System.Web.UI.Page
{
    /// <summary>
    /// Shared by W3_SQLString and X0_Seguimiento. Each opens it and closes it again, so those calls
    /// must not overlap.
    /// </summary>
    SqlConnection G_ConectaBD = new SqlConnection(ConfigurationManager.AppSettings["G_DatosBD"]);
    /// <summary>
    /// Passed as the last argument of each stored-procedure call on this page.
    /// </summary>
    String G_Clave = "'YOUR_KEY_HERE'";
    public string[] G_script = new string[10];
    private DataSet L_dataset = new DataSet();
    private DataSet W_dataset = new DataSet();
    private string[] G_Ren = new string[10];
    private string[] G_Col = new string[20];
    private string G_err = "";
    private string G_Renglones;
    private string G_Columnas;
    private string G_String;
    private string LX_nusr;
    private string LX_nmod;
    private string LX_ntra;
    private string LX_ntop;
    private string LX_nope;
    private string LX_archi;
    private string LX_sta1;
    private string LX_sta2;
    private string LX_sta3;
    /// <summary>
    /// Public and set before DataBind in A1_Principio.
    /// </summary>
    public string LX_body = "";
    private string LX_nomt;
    private string LX_nomo;
    private string L_codigo;
    decimal LX_pag;
    decimal LX_rxp;
    decimal LX_nren;
    private FontSize F_FontSize = new FontSize();
    private BorderStyle F_BorderStyle = new BorderStyle();
    private string LX_registro = "";
    private string LX_vecbot = "";
    //-----------------------------------------------------------------Principal 01
    protected void Page_Load(object sender, EventArgs e)
    {
        A1_Principio();
    }
    protected void A1_Principio()
    {
        // Formatting with "{0}" turns missing session keys into empty strings.
        LX_nusr = string.Format("{0}", Session["SG_nusr"]); LX_nmod = string.Format("{0}", Session["SG_nmod"]); LX_ntra = string.Format("{0}", Session["SG_ntra"]); LX_ntop = string.Format("{0}", Session["SG_ntop"]);
        LX_nope = string.Format("{0}", Session["SG_nope"]); LX_archi = string.Format("{0}", Session["SG_archi"]);
        LX_sta1 = string.Format("{0}", Session["SG_sta1"]); LX_sta2 = string.Format("{0}", Session["SG_sta2"]); LX_sta3 = string.Format("{0}", Session["SG_sta3"]);
        // Each link's text is an image tag that swaps its source on mouse over and mouse out.
        lnkmenu.Text = "<img src=\"../$di/$def/$bot/Boton-Menu.png\"  border=\"0\" onmouseover='src=\"../$di/$def/$bot/Boton-Menu-over.png\"' onmouseout='src=\"../$di/$def/$bot/Boton-Menu.png\"'/>";
        lnkregr.Text = "<img src=\"../$di/$def/$bot/Boton-Atras.png\"  border=\"0\" onmouseover='src=\"../$di/$def/$bot/Boton-Atras-over.png\"' onmouseout='src=\"../$di/$def/$bot/Boton-Atras.png\"'/>";
        lnkacce.Text = "<img src=\"../$im/XC_accesar.gif\"  border=\"0\" onmouseover='src=\"../$im/XC_accesar3.gif\"' onmouseout='src=\"../$im/XC_accesar.gif\"'/>";
        lnkelim.Text = "<img src=\"../$di/$def/$bot/Boton-Eliminar.png\"  border=\"0\" onmouseover='src=\"../$di/$def/$bot/Boton-Eliminar-over.png\"' onmouseout='src=\"../$di/$def/$bot/Boton-Eliminar.png\"'/>";
        lbltran.Text = "Transaccion: " + string.Format("{0}", Session["SG_nomt"]); lbloper.Text = "(Operacion: " + string.Format("{0}", Session["SG_nomo"]) + ")";
        // The order matters. The four-dot group must become ".-" before two-dot groups are
        // removed, or "A· · · ·B" would become "A B" instead of "A.-B".
        lbloper.Text = lbloper.Text.Replace("· · · ·", ".-"); lbloper.Text = lbloper.Text.Replace("· ·", "");
        LX_nomt = "Transaccion"; LX_nomo = "operacion"; LX_archi = string.Format("{0}", Session["SG_archi"]);

        // Only the first request queries the database for the list and the body. Postbacks reuse
        // the body saved in ViewState.
        if (!IsPostBack)
        {
            X0_Seguimiento("quarimex$2013..dt_t$_t$ssegui " + LX_nusr + "," + LX_nmod + "," + LX_ntra + "," + LX_ntop + ",'" + W9_Comilla(LX_nope) + "|" + W9_Comilla(LX_archi) + "'," + G_Clave);
            lblemp.Text = "";

            // The result is stored both in ViewState, for later postbacks, and in LX_body, for
            // this request's binding.
            W3_SQLString("quarimex$2013..dt_t$_t$f$body001 '" + W9_Comilla(LX_nope) + "'," + G_Clave); ViewState["SG_tbody"] = G_String; LX_body = G_String;
        }
        else
        {
            LX_body = string.Format("{0}", ViewState["SG_tbody"]);
        }
        // Runs after LX_body is set in either branch, so the binding sees the current value.
        DataBind();
    }
    protected string W9_Comilla(string valor)//---------------------------------------------------texto entre comillas SQL
    {
        // Doubles single quotes so the value can sit inside a SQL string literal. Every caller
        // passes a non-null string from string.Format or SelectedValue.
        return valor.Replace("'", "''");
    }
    protected void W3_SQLString(String instruccionSQL)//---------------------------------------------------subrutina SQL
    {
        SqlCommand cmd = new SqlCommand(instruccionSQL, G_ConectaBD);
        G_ConectaBD.Open();
        try
        {
            SqlDataReader rdr = cmd.ExecuteReader();
            while (rdr.Read())
            {
                // Adds 'ç' to the end, splits on it, and keeps the first piece. So "abcçdef" gives
                // "abc". As with the list loop, the last row read wins.
                G_Columnas = string.Format("{0}ç", rdr[0]);
                G_Col = G_Columnas.Split('ç');
                G_String = G_Col[0];
            }
        }
        catch (SqlException se)
        {
            // Keeps the error text and then rethrows, so the caller still gets the exception. The
            // finally block still closes the connection.
            G_err = string.Format("{0}", se);
            throw;
        }
        finally
        {
            G_ConectaBD.Close();
        }
    }
    protected void ddlcons_SelectedIndexChanged(object sender, EventArgs e)
    {
    }
    protected void lnkmenu_Click(object sender, EventArgs e)
    {
        // Clears the message and runs the drop procedure for the file name, ignoring its result,
        // before leaving for the menu page.
        Session["SG_mens"] = "";
        W3_SQLString("quarimex2013..dt_a$$_$drop '" + W9_Comilla(LX_archi) + "';");
        Response.Redirect("quarimex_tra_k_reg.htm");
    }
    protected void lnkregr_Click(object sender, EventArgs e)
    {
        Response.Redirect("quarimex_tra_xlsfrm.aspx");
    }
    protected void lnkacce_Click(object sender, EventArgs e)
    {
        //----------------------------------------------------------------------------Valida Seleccion
        if (lstseg.SelectedValue.Length.Equals(0))
        {
            // An empty SelectedValue means nothing was picked. The alert and the confirm script
            // below share the key "MiScript".
            string L_SG_mens = "alert('Necesitas Seleccionar algun Seguimiento?');";
            Page.ClientScript.RegisterStartupScript(this.GetType(), "MiScript", L_SG_mens, true);
            return;
        }
        //----------------------------------------------------------------------------------
        string cmdox = "if(confirm('Deseas Acessar el Segumiento: " + lstseg.SelectedValue + " ?')) top.location.href ='quarimex_tra_xlsacse.aspx?e_segi=" + lstseg.SelectedValue + "';";
        // Only the browser acts here: if the user confirms, it goes to the access page with the
        // selected value in the e_segi query parameter.
        Page.ClientScript.RegisterStartupScript(this.GetType(), "MiScript", cmdox, true);
    }
    protected void lnkelim_Click(object sender, EventArgs e)
    {
        //----------------------------------------------------------------------------Valida Seleccion
        if (lstseg.SelectedValue.Length.Equals(0))
        {
            string L_SG_mens = "alert('Necesitas Seleccionar algun Seguimiento?');";
            Page.ClientScript.RegisterStartupScript(this.GetType(), "MiScript", L_SG_mens, true);
            return;
        }
        //----------------------------------------------------------------------------------

        W3_SQLString("quarimex$2013..dt_t$_t$ldelseg " + LX_nusr + "," + LX_nmod + "," + LX_ntra + "," + LX_ntop + ",'" + W9_Comilla(LX_nope) + "|" + W9_Comilla(LX_archi) + "','" + W9_Comilla(lstseg.SelectedValue) + "'," + G_Clave);
        // Shows the delete procedure's returned message.
        lblemp.Text = G_String;

        // Reloads the list so the deleted entry no longer appears.
        X0_Seguimiento("quarimex$2013..dt_t$_t$ssegui " + LX_nusr + "," + LX_nmod + "," + LX_ntra + "," + LX_ntop + ",'" + W9_Comilla(LX_nope) + "|" + W9_Comilla(LX_archi) + "'," + G_Clave);
    }
    protected void lstseg_SelectedIndexChanged(object sender, EventArgs e)
    {
    }
    protected void X0_Seguimiento(String instruccionSQL)
    {
        // Clearing first stops a reload from adding duplicate items.
        lstseg.Items.Clear();
        SqlCommand cmd = new SqlCommand(instruccionSQL, G_ConectaBD);
        G_ConectaBD.Open();
        try
        {
            SqlDataReader rdr = cmd.ExecuteReader();
            while (rdr.Read())
            {
                ListItem item = new ListItem();
                // Each row needs at least seven columns. Joining them with 'ç' and splitting again
                // shifts the indexes if any column itself contains 'ç'.
                G_Columnas = string.Format("{0}ç{1}ç{2}ç{3}ç{4}ç{5}ç{6}", rdr[0], rdr[1], rdr[2], rdr[3], rdr[4], rdr[5], rdr[6]);
                G_Col = G_Columnas.Split('ç');
                // For a row ("1","A","B","C","D","E","9"), Value is "9" and Text is "1· A ·B · ·
                // _C_ · · _D_ · · E".
                item.Value = G_Col[6]; item.Text = G_Col[0] + "· " + G_Col[1] + " ·" + G_Col[2] + " · · _" + G_Col[3] + "_ · · _" + G_Col[4] + "_ · · " + G_Col[5];
                lstseg.Items.Add(item);
            }
        }
        finally
        {
            G_ConectaBD.Close();
        }
    }
}
