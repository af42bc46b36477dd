/*
 * Checks two operation/file pairs taken from the session and joins the two results into one
 * message for later pages. Page_Load reads the session values into fields, then calls the same
 * stored procedure twice through A0_Exec. A0_Exec leaves each call's result in the shared G_String
 * field, so Page_Load must read G_String after each call before making the next one.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class _quarimex_tra_xcmpval : System.Web.UI.Page
{
    /// <summary>
    /// A0_Exec opens this connection and closes it again on every call.
    /// </summary>
    SqlConnection G_ConectaBD = new SqlConnection(ConfigurationManager.AppSettings["G_DatosBD"]);
    String G_Clave = "'YOUR_KEY_HERE'";
    private string[] G_Col = new string[10];
    private string G_String;
    private string G_Columnas;
    private string LX_archi1;
    private string LX_archi2;
    private string LX_sql;
    private string LX_nusr;
    private string LX_nmod;
    private string LX_ntra;
    private string LX_ntop;
    private string LX_nope1;
    private string LX_nope2;
    private string LX_sta1;
    private string LX_sta2;
    private string LX_sta3;
    private string LX_xreg;
    private string LX_id;

    //-------------------------------------------------------------------------Cargar
    protected void Page_Load(object sender, EventArgs e)
    {
        // Formatting with "{0}" turns a missing session key into an empty string instead of null.
        LX_nusr = string.Format("{0}", Session["SG_nusr"]);
        LX_nmod = string.Format("{0}", Session["SG_nmod"]);
        LX_ntra = string.Format("{0}", Session["SG_ntra"]);
        LX_ntop = string.Format("{0}", Session["SG_ntop"]);
        LX_nope1 = string.Format("{0}", Session["SG_nope1"]);
        LX_nope2 = string.Format("{0}", Session["SG_nope2"]);
        LX_archi1 = string.Format("{0}", Session["SG_archi1"]);
        LX_archi2 = string.Format("{0}", Session["SG_archi2"]);        
        LX_id = string.Format("{0}", Session["SG_id"]);

        //-------------------------------------------------------------------VerifiCampos   
        A0_Exec("quarimex$2013..dt_t$_t$val " + LX_nmod + "," + LX_ntra + ",'" + LX_nope1.Replace("'", "''") + "|" + LX_archi1.Replace("'", "''") + "'," + G_Clave);
        // Saves the first pair's result before the second call overwrites G_String.
        Session["SG_mens"] = G_String;
        A0_Exec("quarimex$2013..dt_t$_t$val " + LX_nmod + "," + LX_ntra + ",'" + LX_nope2.Replace("'", "''") + "|" + LX_archi2.Replace("'", "''") + "'," + G_Clave);
        // Joins both results, so results "A" and "B" give "A / B". If the second call returns no
        // rows, G_String still holds the first result and it appears twice.
        Session["SG_mens"] = Session["SG_mens"] + " / " + G_String;
    }
    /// <summary>
    /// Runs the SQL text and keeps the first column of the last row read in G_String.
    /// </summary>
    protected void A0_Exec(String instruccionSQL)//-------------------------------------------------------------------Subrutina
    {
        SqlCommand cmd = new SqlCommand(instruccionSQL, G_ConectaBD);
        G_ConectaBD.Open();
        try
        {
            SqlDataReader rdr = cmd.ExecuteReader();
            while (rdr.Read())
            {
                // Each row overwrites the one before, so only the last row counts. With no rows,
                // G_String keeps its earlier value.
                G_String = string.Format("{0}", rdr[0]);
            }
        }
        finally
        {
            // Closing in finally frees the connection even when the query throws, so a later call
            // can open it again.
            G_ConectaBD.Close();
        }
    }
}
