/*
 * Shows the report formats saved for the current operation and lets the user open one in a new
 * window or delete one. On the first request, A1_Principio runs a fixed sequence of stored
 * procedures and fills the list box through X0_Formatos. It then fetches a body text and keeps it
 * in ViewState, so postbacks rebuild LX_body without querying. All calls use the identifiers and
 * the SG_archi name that an earlier page left in session. W3_SQLString returns the last row's
 * first column in G_String, and the button handlers reuse it for their messages. Every helper
 * opens and closes the one shared connection per call.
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

public partial class _quarimex_tra_xlsactrep : System.Web.UI.Page
{
    public string[] G_script = new string[10];
   
    /// <summary>
    /// One connection shared by W3_SQLString and X0_Formatos, each of which opens and closes it per
    /// command, so the calls must not overlap.
    /// </summary>
    System.Data.SqlClient.SqlConnection G_ConectaBD = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationManager.AppSettings["G_DatosBD"]);

    DataSet L_dataset = new DataSet();
    DataSet W_dataset = new DataSet();
    
    string[] G_Ren = new string[10];
    string[] G_Col = new string[20];
    string G_Renglones;
    string G_Columnas;
    string G_String;
    /// <summary>
    /// Appended word for word as the final argument of several EXEC texts instead of being sent as
    /// a parameter.
    /// </summary>
    string G_Clave = "'CLAVE_PLACEHOLDER'";
    string G_err = "";
    public string LX_body = "";
    
    string LX_nusr;
    string LX_nmod;
    string LX_ntra;
    string LX_ntop;
    string LX_nope;
    string LX_archi;
    
    string LX_sta1;
    string LX_sta2;
    string LX_sta3;
    
    string LX_nomt;
    string LX_nomo;
    string L_codigo;

    decimal LX_pag;
    decimal LX_rxp;
    decimal LX_nren;
    
    string LX_segi;
    
    FontSize F_FontSize = new FontSize();
    BorderStyle F_BorderStyle = new BorderStyle();
    
    string LX_registro = "";
    string LX_vecbot = "";

    protected System.Web.UI.WebControls.Image Image2;
    protected System.Web.UI.WebControls.TableCell C_ba1_1;
    protected System.Web.UI.WebControls.TableRow R_a1_1;
    protected System.Web.UI.WebControls.Table tab_a1;
    protected System.Web.UI.WebControls.LinkButton lnkmenu;
    protected System.Web.UI.WebControls.TableCell C_a2_1;
    protected System.Web.UI.WebControls.LinkButton lnkregr;
    protected System.Web.UI.WebControls.TableCell c_a2_3;
    protected System.Web.UI.WebControls.LinkButton lnkacce;
    protected System.Web.UI.WebControls.TableCell C_a2_11;
    protected System.Web.UI.WebControls.LinkButton lnkelim;
    protected System.Web.UI.WebControls.TableCell C_a2_12;
    protected System.Web.UI.WebControls.TableRow R_a2_1;
    protected System.Web.UI.WebControls.Table tab_a2;
    protected System.Web.UI.WebControls.Label lbltran;
    protected System.Web.UI.WebControls.TableCell C_b3_1;
    protected System.Web.UI.WebControls.Label lbloper;
    protected System.Web.UI.WebControls.TableCell C_b3_2;
    protected System.Web.UI.WebControls.TableRow R_b3_1;
    protected System.Web.UI.WebControls.Table tab_b3;
    protected System.Web.UI.WebControls.Label lblemp;
    protected System.Web.UI.WebControls.TableCell TableCell2;
    protected System.Web.UI.WebControls.TableCell TableCell3;
    protected System.Web.UI.WebControls.TableCell TableCell4;
    protected System.Web.UI.WebControls.TableCell TableCell5;
    protected System.Web.UI.WebControls.TableRow TableRow2;
    protected System.Web.UI.WebControls.Table T_A;
    protected System.Web.UI.WebControls.TableCell TableCell1;
    protected System.Web.UI.WebControls.TableRow TableRow1;
    protected System.Web.UI.WebControls.ListBox lstseg;
    protected System.Web.UI.WebControls.TableCell TableCell7;
    protected System.Web.UI.WebControls.TableRow TableRow3;
    protected System.Web.UI.WebControls.Table Table2;
    protected System.Web.UI.WebControls.Label Label1;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    
    protected void Page_Load(object sender, EventArgs e)
    {
        A1_Principio();
    }

    protected void A1_Principio()
    {
        LX_segi = String.Format("{0}", Session["SG_segi"]);
        
        // Defaults to "N" when the session has no value; it is later passed as @p5 to the lact
        // procedure.
        if (LX_segi.Length.Equals(0)) { LX_segi = "N"; } // Grabar-NoGrabar.
        LX_nusr = String.Format("{0}", Session["SG_nusr"]);
        LX_nmod = String.Format("{0}", Session["SG_nmod"]);
        LX_ntra = String.Format("{0}", Session["SG_ntra"]);
        LX_ntop = String.Format("{0}", Session["SG_ntop"]);
        LX_nope = String.Format("{0}", Session["SG_nope"]);
        LX_archi = String.Format("{0}", Session["SG_archi"]);

        
        LX_sta1 = String.Format("{0}", Session["SG_sta1"]);
        LX_sta2 = String.Format("{0}", Session["SG_sta2"]);
        LX_sta3 = String.Format("{0}", Session["SG_sta3"]);

lnkmenu.Text = "<img src=\"../$di/$def/$bot/Boton-Menu.png\"  border=\"0\" onmouseover='src=\"../$di/$def/$bot/Boton-Menu-over.png\"' onmouseout='src=\"../$di/$def/$bot/Boton-Menu.png\"'/>";
lnkregr.Text = "<img src=\"../$di/$def/$bot/Boton-Atras.png\"  border=\"0\" onmouseover='src=\"../$di/$def/$bot/Boton-Atras-over.png\"' onmouseout='src=\"../$di/$def/$bot/Boton-Atras.png\"'/>";
      lnkacce.Text = "<img src=\"../$im/XC_accesar.gif\"  border=\"0\" onmouseover='src=\"../$im/XC_accesar3.gif\"' onmouseout='src=\"../$im/XC_accesar.gif\"'/>";
     lnkelim.Text = "<img src=\"../$di/$def/$bot/Boton-Eliminar.png\"  border=\"0\" onmouseover='src=\"../$di/$def/$bot/Boton-Eliminar-over.png\"' onmouseout='src=\"../$di/$def/$bot/Boton-Eliminar.png\"'/>";
        
        lbltran.Text = String.Format("{0}", Session["SG_nomrec"]) + String.Format("{0}", Session["SG_nomt"]);
        lbloper.Text = "(" + String.Format("{0}", Session["SG_nomo"]) + ")";
        // The order of the two replacements matters: "(X · · · · Y)" first becomes "(X .- Y)". If
        // the shorter pattern were removed first, the four dots would collapse to a single space.
        lbloper.Text = lbloper.Text.Replace("· · · ·", ".-");
        lbloper.Text = lbloper.Text.Replace("· ·", "");
        
        LX_nomt = "Transaccion";
        LX_nomo = "operacion";
        LX_archi = String.Format("{0}", Session["SG_archi"]);
        // The database work runs only on the first request; postbacks take the body from ViewState
        // instead.
        if (!IsPostBack)
        {
            W3_SQLString("EXEC quarimex$2013..dt_t$_t$lproc_ant @p0,@p1,@p2,@p3,@p4," + this.G_Clave, LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi);
            // Each later message call overwrites SG_mens, so the value from lproc_des is the one
            // that remains.
            Session["SG_mens"] = G_String;
           
            // The result of this call is not stored.
            W3_SQLString("EXEC quarimex$2013..dt_t$_t$lactrep @p0,@p1,@p2,@p3,@p4," + this.G_Clave, LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi);
            
            // The list box is filled before the lact procedure runs, so it reflects the data as it
            // stood before that call.
            X0_Formatos("EXEC quarimex$2013..dt_t$_t$lrepctl @p0,@p1,@p2,@p3,@p4," + this.G_Clave, LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi);
            
            W3_SQLString("EXEC quarimex$2013..dt_t$_t$lact @p0,@p1,@p2,@p3,@p4,@p5," + this.G_Clave, LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi, LX_segi);
            Session["SG_mens"] = G_String;
            
            W3_SQLString("EXEC quarimex$2013..dt_t$_t$lproc_des @p0,@p1,@p2,@p3,@p4," + this.G_Clave, LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi);
            Session["SG_mens"] = G_String;
            
//--------------------------------------------------------
// Limpiar code para mostrar.
//--------------------------------------------------------
            lblemp.Text = "";
            
//--------------------------------------------------------
// DATO C A P T U R A D O.
//--------------------------------------------------------
            W3_SQLString("EXEC quarimex$2013..dt_t$_t$f$body001 @p0," + this.G_Clave, LX_nope); 

            // Kept in ViewState so that the else branch can restore LX_body on a postback without
            // another query.
            this.ViewState["SG_tbody"] = G_String;
            LX_body = G_String;
        }
        else
        {
            LX_body = String.Format("{0}", this.ViewState["SG_tbody"]);
        }

// Binds the whole page after LX_body is set, so binding expressions see the current body.
this.DataBind();
    
    }
//------------------------------------------------
# region SQL.    
    
    protected void W3_SQLString(string instruccionSQL, params object[] L_param)
    {
        System.Data.SqlClient.SqlCommand bdatos = new System.Data.SqlClient.SqlCommand(instruccionSQL, G_ConectaBD);
        // Arguments are added as @p0, @p1 and so on in order; unlike a null-coalescing loop, this
        // one passes null values on unchanged.
        for (int i = 0; i < L_param.Length; i++) { bdatos.Parameters.AddWithValue("@p" + i, L_param[i]); }
	G_ConectaBD.Open();
        
		try
        {
            System.Data.SqlClient.SqlDataReader L_data = bdatos.ExecuteReader();
            // Reset before reading, so a call that returns no rows leaves an empty string rather
            // than the previous result.
            G_String = "";
            while (L_data.Read())
            {
                // A trailing 'ç' is added and the text is split, so G_Col[0] is the text before
                // the first 'ç'; for example, "ABçC" yields "AB".
                G_Columnas = String.Format("{0}ç", L_data[0]);
                G_Col = G_Columnas.Split('ç');
                G_String = G_Col[0];
            }
            
          }
		catch (System.Data.SqlClient.SqlException ex)
		{
      		// The full exception text is kept in G_err, and the rethrow lets the caller still
      		// fail; the finally block closes the connection either way.
      		G_err = String.Format("{0}", ex);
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
//------------------------------------
# endregion.
//------------------------------------
    #region Botones.
    //----------------------------------------

protected void lnkmenu_Click(object sender, EventArgs e){Session["SG_mens"] = "";
// Calls the drop procedure for the stored name and then for the same name with "$G" appended,
// before redirecting to the menu page.
W3_SQLString("EXEC quarimex2013..dt_a$$_$drop @p0;", LX_archi);
W3_SQLString("EXEC quarimex2013..dt_a$$_$drop @p0;", LX_archi + "$G");
Response.Redirect("quarimex_tra_k_reg.htm");}
/// <summary>
/// Goes back to the previous form without touching the database.
/// </summary>
protected void lnkregr_Click(object sender, EventArgs e){Response.Redirect("quarimex_tra_xlsfrm.aspx");}
    
    //------------------------------------------------------ 
    protected void lnkacce_Click(object sender, EventArgs e)
    {
    
  string ra; 
    // With no format selected, only an alert is registered and nothing else runs.
    if (lstseg.SelectedValue.Length.Equals(0)){ra = "alert('Necesitas Seleccionar algun Formato?');"; 
    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "MiScript", ra, true);return;}
    
      // Closes any report window this script opened earlier and opens the report page with the
      // selected value as t_nfor. It uses the same script key as the alert, and the two are on
      // separate paths.
      string dra = "if(window.repwindow) repwindow.close(); repwindow = window.open('quarimex_tra_rep.aspx?t_nfor=" + lstseg.SelectedValue + "','','resizable=yes,scrollbars=yes,toolbar=yes,fullscreen=no');";
    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "MiScript", dra, true);
    }
    
    //------------------------------------------------------ 
    protected void lnkelim_Click(object sender, EventArgs e)
    {
    string LX_errr; LX_errr = "";
    if (lstseg.SelectedValue.Length.Equals(0)){LX_errr = "alert('Necesitas Seleccionar algun Formato?');"; this.Page.ClientScript.RegisterStartupScript(this.GetType(), "MiScript", LX_errr, true);return;}
        // Passes the selected value as @p5, and the message in G_String is shown in lblemp.
        W3_SQLString("EXEC quarimex$2013..dt_t$_t$lelirep @p0,@p1,@p2,@p3,@p4,@p5," + this.G_Clave, LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi, lstseg.SelectedValue);
        lblemp.Text = G_String;
        
        // Reloads the list so that it matches the database after the deletion.
        X0_Formatos("EXEC quarimex$2013..dt_t$_t$lrepctl @p0,@p1,@p2,@p3,@p4," + this.G_Clave, LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi);
        
    }
    #endregion.    
//--------------------------------------------------------
# region Formatos.    
    protected void lstseg_SelectedIndexChanged(object sender, EventArgs e)
    { 
    }
//-------------------------------------------------------------------
//  Carga de formatos.
//-------------------------------------------------------------------
    protected void X0_Formatos(string instruccionSQL, params object[] L_param)
    {
        // Cleared first so that reloading after a deletion does not duplicate items.
        lstseg.Items.Clear();//limpia el control
        System.Data.SqlClient.SqlCommand bdatos = new System.Data.SqlClient.SqlCommand(instruccionSQL, G_ConectaBD);
        for (int i = 0; i < L_param.Length; i++) { bdatos.Parameters.AddWithValue("@p" + i, L_param[i]); }

        G_ConectaBD.Open();

        try
        {
            System.Data.SqlClient.SqlDataReader L_data = bdatos.ExecuteReader();

 while (L_data.Read())
            {
                ListItem newItem = new ListItem();
                // Joins the first four columns with 'ç' and splits them again. A row (7, A, B, C)
                // gives the value "7" and the text "7 · A · B · · C".
                G_Columnas = String.Format("{0}ç{1}ç{2}ç{3}", L_data[0], L_data[1], L_data[2], L_data[3]); G_Col= G_Columnas.Split('ç');
                newItem.Value = G_Col[0];
                newItem.Text = G_Col[0] + " · " + G_Col[1] + " · " + G_Col[2] + " · · " + G_Col[3];
                lstseg.Items.Add(newItem); //se llena la lista
            }
        }
        finally
        {
            G_ConectaBD.Close();
        }
    }

# endregion.    
//--------------------------------------------------------
}
