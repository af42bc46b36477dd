/*
 * Lists the formats already printed for the current file and lets the user open one in a report
 * window or delete one. On the first request the list is filled from the database, and a body
 * value is fetched and kept in ViewState. On postbacks that value is read back from ViewState
 * instead of being queried again. The access and delete buttons act on the selected list item, and
 * deleting reloads the list. The menu and back buttons only redirect. All identifying values come
 * from Session and are sent as positional parameters over one shared connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class t__quarimex_tra_xlsfenv_ir : System.Web.UI.Page
{
    SqlConnection G_ConectaBD = new SqlConnection(ConfigurationManager.AppSettings["G_DatosBD"]);

    string G_Clave = "<CLAVE>";
    public string[] G_script = new string[10];
    private DataSet L_dataset = new DataSet(); private DataSet W_dataset = new DataSet();

    private string G_Renglones; string G_Columnas;
    string[] G_Ren = new string[10]; string[] G_Col = new string[20];

    string G_String;
    string G_err = "";
    string LX_nusr; string LX_nmod; string LX_ntra;
    string LX_ntop; string LX_nope; string LX_archi;

    string LX_sta1; string LX_sta2; string LX_sta3;
    string LX_nomt; string LX_nomo;

    // variables GLOBALES.
    public string LX_body = "";
    string L_codigo;

    decimal LX_pag; decimal LX_rxp; decimal LX_nren;
    FontSize F_FontSize = new FontSize();
    BorderStyle F_BorderStyle = new BorderStyle();
    string LX_registro = "";
    string LX_vecbot = "";

    string LX_segi;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Page_Load runs before any click handler, so the handlers below find the fields already
        // filled from Session.
        A1_Principio();
    }

    protected void A1_Principio()
    {
        LX_segi = string.Format("{0}", Session["SG_segi"]);
        if (LX_segi.Length.Equals(0)) { LX_segi = "N"; }

        LX_nusr = string.Format("{0}", Session["SG_nusr"]);   // NUSR
        LX_nmod = string.Format("{0}", Session["SG_nmod"]);   // # Modulo
        LX_ntra = string.Format("{0}", Session["SG_ntra"]);   // # Inter-Tra
        LX_ntop = string.Format("{0}", Session["SG_ntop"]);   // # Intra-Tra 

        LX_nope = string.Format("{0}", Session["SG_nope"]);   // Estructura
        LX_archi = string.Format("{0}", Session["SG_archi"]); // Archivo

        LX_sta1 = string.Format("{0}", Session["SG_sta1"]);
        LX_sta2 = string.Format("{0}", Session["SG_sta2"]);
        LX_sta3 = string.Format("{0}", Session["SG_sta3"]);

        //Nos sirve la imagen que esta desde un principio off.
        lnkmenu.Text = "<img src=\"../$di/$def/$bot/Boton-Menu.png\"  border=\"0\" onmouseover='src=\"../$di/$def/$bot/Boton-Menu-over.png\"' onmouseout='src=\"../$di/$def/$bot/Boton-Menu.png\"'/>";
        // Each link's Text is raw HTML for an image that swaps to its -over version on mouse over
        // and back on mouse out. The links are set on every request, postbacks included.
        lnkregr.Text = "<img src=\"../$di/$def/$bot/Boton-Atras.png\"  border=\"0\" onmouseover='src=\"../$di/$def/$bot/Boton-Atras-over.png\"' onmouseout='src=\"../$di/$def/$bot/Boton-Atras.png\"'/>";
        lnkacce.Text = "<img src=\"../$im/XC_accesar.gif\"  border=\"0\" onmouseover='src=\"../$im/XC_accesar3.gif\"' onmouseout='src=\"../$im/XC_accesar.gif\"'/>";
        lnkelim.Text = "<img src=\"../$di/$def/$bot/Boton-Eliminar.png\"  border=\"0\" onmouseover='src=\"../$di/$def/$bot/Boton-Eliminar-over.png\"' onmouseout='src=\"../$di/$def/$bot/Boton-Eliminar.png\"'/>";

        lbltran.Text = "Transaccion: " + string.Format("{0}", Session["SG_nomt"]);
        // The four-dot sequence must be replaced before the two-dot one. "A· · · ·B" becomes
        // "A.-B", and "A· ·B" becomes "AB". In the reverse order, "· ·" would match first and turn
        // "A· · · ·B" into "A B".
        lbloper.Text = "(Operacion: " + string.Format("{0}", Session["SG_nomo"]) + ")"; lbloper.Text = lbloper.Text.Replace("· · · ·", ".-"); lbloper.Text = lbloper.Text.Replace("· ·", "");

        LX_nomt = "Transaccion"; LX_nomo = "operacion";

        LX_archi = string.Format("{0}", Session["SG_archi"]);  // # archivo de salida.
        if (!IsPostBack)
        {
            // The list is loaded only on the first request. On postbacks it keeps its items from
            // view state, so the delete handler has to reload it itself.
            X0_Formatos("quarimex$2013..dt_t$_t$lrepctl @p0,@p1,@p2,@p3,@p4,@p5", LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi, G_Clave);

            lblemp.Text = "";

            // The body value is queried once and saved in ViewState["SG_tbody"]; the else branch
            // reads it back on postbacks.
            this.W3_SQLString("quarimex$2013..dt_t$_t$f$body001 @p0,@p1", LX_nope, G_Clave);
            ViewState["SG_tbody"] = G_String; LX_body = G_String;

        }
        else
        {
            LX_body = string.Format("{0}", ViewState["SG_tbody"]);
        }
        // DataBind runs on every request, after LX_body is set, so data-binding expressions on the
        // page see the current value.
        this.DataBind();
    }

    protected void W3_SQLString(String instruccionSQL, params string[] LX_param)
    {
        SqlCommand G_ComandoSQL = new SqlCommand(instruccionSQL, G_ConectaBD);
        for (int i = 0; i < LX_param.Length; i++) { G_ComandoSQL.Parameters.AddWithValue("@p" + i, LX_param[i]); }
        G_ConectaBD.Open();
        try
        {
            SqlDataReader G_Registros = G_ComandoSQL.ExecuteReader();
            while (G_Registros.Read())
            {
                // Appending ç and splitting keeps the first column's text up to any ç it contains.
                // For example, "abc" becomes "abcç", which splits into "abc" and "", so G_String
                // is "abc". With no rows, G_String keeps its previous value.
                G_Columnas = string.Format("{0}ç", G_Registros[0]); G_Col = G_Columnas.Split('ç'); G_String = G_Col[0];
            }
        }
        catch (System.Data.SqlClient.SqlException E)
        {
            // The exception text is kept in G_err and the same exception is rethrown; the finally
            // block still closes the connection.
            G_err = "" + E;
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

    // ---------------------------------------------------- BOTON DE MENU
    protected void lnkmenu_Click(object sender, EventArgs e)
    {
        Response.Redirect("quarimex_tra_k_reg.htm");
    }

    // ---------------------------------------------------- BOTON DE REGRESAR
    protected void lnkregr_Click(object sender, EventArgs e)
    {
        Response.Redirect("quarimex_tra_xlsfrm.aspx");
    }

    // ---------------------------------------------------- BOTON DE IMPRIMIR
    protected void lnkacce_Click(object sender, EventArgs e)
    {
        // With no selection, only an alert is registered and the handler returns.
        if (lstseg.SelectedValue.Length == 0)
        {
            string C0_scrip = "alert('Necesitas Seleccionar algun Formato?');";
            Page.ClientScript.RegisterStartupScript(this.GetType(), "MiScript", C0_scrip, true);
            return;
        }

        // A window already held in repwindow is closed first, so repeated clicks reuse one report
        // window. The selected value reaches the report page as t_nfor.
        string C0_ins = "if(window.repwindow) repwindow.close(); repwindow = window.open('quarimex_tra_rep_ir.aspx?t_nfor=" + lstseg.SelectedValue + "','','scrollbars=yes');";
        Page.ClientScript.RegisterStartupScript(this.GetType(), "MiScript", C0_ins, true);
    }

    // ---------------------------------------------------- BOTON DE ELIMINAR
    protected void lnkelim_Click(object sender, EventArgs e)
    {
        string C0_scrip;

        if (lstseg.SelectedValue.Length.Equals(0))
        {
            C0_scrip = "alert('Necesitas Seleccionar algun Formato?');";
            Page.ClientScript.RegisterStartupScript(this.GetType(), "MiScript", C0_scrip, true);
            return;
        }

        // The selected format value is sent as @p5, between "structure|file" and G_Clave. The
        // reply text is shown in lblemp.
        this.W3_SQLString("quarimex$2013..dt_t$_t$lelirep_bat @p0,@p1,@p2,@p3,@p4,@p5,@p6", LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi, lstseg.SelectedValue, G_Clave);
        lblemp.Text = G_String;
        // The list is reloaded here because postbacks skip the list load in A1_Principio, and the
        // list must reflect the deletion.
        X0_Formatos("quarimex$2013..dt_t$_t$lrepctl @p0,@p1,@p2,@p3,@p4,@p5", LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi, G_Clave);
    }

    protected void lstseg_SelectedIndexChanged(object sender, EventArgs e)
    {
    }

    // ------------------------------------ EXTRAE LOS FORMATOS IMPRESOS YA IMPRESOS.....
    protected void X0_Formatos(String instruccionSQL, params string[] LX_param)
    {
        // Clearing first lets this method run again without duplicating items. If the query then
        // throws, the list is left empty.
        lstseg.Items.Clear();
        SqlCommand X0_ComandoSQL = new SqlCommand(instruccionSQL, G_ConectaBD);
        for (int i = 0; i < LX_param.Length; i++) { X0_ComandoSQL.Parameters.AddWithValue("@p" + i, LX_param[i]); }
        G_ConectaBD.Open();
        try
        {
            SqlDataReader X0_Registros = X0_ComandoSQL.ExecuteReader();
            while (X0_Registros.Read())
            {
                ListItem li = new ListItem();
                // Each row needs at least four columns. A row (7, A, B, C) gives the value "7" and
                // the text "7 · A · B · · C".
                G_Columnas = string.Format("{0}ç{1}ç{2}ç{3}", X0_Registros[0], X0_Registros[1], X0_Registros[2], X0_Registros[3]); G_Col = G_Columnas.Split('ç');
                li.Value = G_Col[0];
                li.Text = G_Col[0] + " · " + G_Col[1] + " · " + G_Col[2] + " · · " + G_Col[3];
                lstseg.Items.Add(li);
            }
        }
        finally
        {
            G_ConectaBD.Close();
        }
    }
}
