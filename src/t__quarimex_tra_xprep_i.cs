/*
 * Checks whether the database has finished preparing the session user's data. Each request fetches
 * the page's body value and a completion status for the user. Once the status is "9", it sets a
 * completion message and redirects to the list form. Otherwise the page renders with LX_body
 * bound.
 */
using System;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class t__quarimex_tra_xprep_i : System.Web.UI.Page
{
    SqlConnection G_ConectaBD = new SqlConnection(ConfigurationManager.AppSettings["G_DatosBD"]);
    string G_Clave = "<CLAVE>";
    string G_String;
    string G_Columnas;
    string[] G_Col = new string[10];

    string LX_archi;
    string LX_sql;

    string LX_nusr; string LX_nmod; string LX_ntra;
    string LX_ntop; string LX_nope;

    string LX_sta1; string LX_sta2; string LX_sta3;

    string LX_xreg;
    string LX_id;
    public string LX_body = "";
    string LX_sta9 = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        LX_nusr = string.Format("{0}", Session["SG_nusr"]);   // NUSR
        LX_nmod = string.Format("{0}", Session["SG_nmod"]);   // # Modulo
        LX_ntra = string.Format("{0}", Session["SG_ntra"]);   // # Inter-Tra
        LX_ntop = string.Format("{0}", Session["SG_ntop"]);   // # Intra-Tra 

        LX_nope = string.Format("{0}", Session["SG_nope"]);   // Estructura
        LX_archi = string.Format("{0}", Session["SG_archi"]); // Archivo
        LX_xreg = string.Format("{0}", Session["SG_xreg"]);

        LX_id = string.Format("{0}", Session["SG_id"]);
        LX_xreg = LX_xreg + "::";
        LX_xreg = LX_xreg.Replace(",::", "");

        // ---------------------------------------- BODY PERFF

        A0_Exec("quarimex$2013..dt_t$_t$f$body001 @p0,@p1", LX_nope, G_Clave); LX_body = G_String;

        // NC Rutina que nos indicara la BD si ya termino con su preparacion 9 = Termino de Preparacion
        A0_Exec("quarimex$2013..dt_a$$_$$sss_p @p0,@p1", LX_nusr, G_Clave); LX_sta9 = G_String;

        // Redirecciona a la lista una vez que termino la preparacion
        // --------------------------------------- ACCION DE LIBERACION
        if (LX_sta9.Equals("9"))
        {
            // Response.Redirect ends the response, so DataBind below runs only while the status is
            // something other than "9".
            Session["SG_mens"] = "Preparacion Completada...";
            Response.Redirect("quarimex_tra_xlisfrm.aspx");
        }

        this.DataBind();
    }

    protected void A0_Exec(String instruccionSQL, params string[] LX_param)
    {
        SqlCommand G_ComandoSQL = new SqlCommand(instruccionSQL, G_ConectaBD);
        // Bound by position as @p0, @p1 and so on, to match the placeholders in the command text.
        for (int i = 0; i < LX_param.Length; i++) { G_ComandoSQL.Parameters.AddWithValue("@p" + i, LX_param[i]); }
        G_ConectaBD.Open();
        try
        {
            SqlDataReader G_Registros = G_ComandoSQL.ExecuteReader();
            // G_String is reset to "" before reading, so a call that returns no rows yields "" and
            // not the previous call's value. Without this reset, LX_sta9 could inherit the body
            // text fetched just before it.
            G_String = "";
            while (G_Registros.Read())
            {
                // Only the first column of the last row is kept.
                G_String = string.Format("{0}", G_Registros[0]);
            }
        }
        finally
        {
            // The finally block closes the connection even when the query throws, so the next call
            // can Open it again.
            G_ConectaBD.Close();
        }
    }

}
