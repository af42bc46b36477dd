/*
 * Releases a finished run and prepares it for further work. The id, user, module, transaction,
 * structure and file values come from Session and go to one procedure. That procedure's reply is
 * stored in Session["SG_mens"], and then the user is redirected to the comparison form.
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

public partial class t__quarimex_tra_xcmpeli2 : System.Web.UI.Page
{
    SqlConnection G_ConectaBD = new SqlConnection(ConfigurationManager.AppSettings["G_DatosBD"]);
    string G_Clave = "<CLAVE>";
    string G_String;
    string G_Columnas;
    string[] G_Col = new string[10];

    string LX_archi2;
    string LX_sql;

    string LX_nusr; string LX_nmod; string LX_ntra;
    string LX_ntop; string LX_nope2;

    string LX_sta1; string LX_sta2; string LX_sta3;

    string LX_xreg;
    string LX_id;


    protected void Page_Load(object sender, EventArgs e)
    {
        LX_nusr = string.Format("{0}", Session["SG_nusr"]);   // NUSR
        LX_nmod = string.Format("{0}", Session["SG_nmod"]);   // # Modulo
        LX_ntra = string.Format("{0}", Session["SG_ntra"]);   // # Inter-Tra
        LX_ntop = string.Format("{0}", Session["SG_ntop"]);   // # Intra-Tra 

        LX_nope2 = string.Format("{0}", Session["SG_nope2"]);   // Estructura
        LX_archi2 = string.Format("{0}", Session["SG_archi2"]); // Archivo
        LX_id = string.Format("{0}", Session["SG_id"]);

        // ------------------------------------ SE LIBERA Y SE PREPARA PARA OPERAR....
        A0_Exec("quarimex$2013..dt_t$_t$e @p0,@p1,@p2,@p3,@p4,@p5,@p6", LX_id, LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope2 + "|" + LX_archi2, G_Clave);
        // SG_mens is the first column of the last returned row. If no row came back, G_String is
        // still null, and so is the message.
        Session["SG_mens"] = G_String;

        Response.Redirect("quarimex_tra_cmpfrm2.aspx");
    }

    protected void A0_Exec(String instruccionSQL, params string[] LX_param)
    {
        SqlCommand G_ComandoSQL = new SqlCommand(instruccionSQL, G_ConectaBD);
        // Bound by position as @p0, @p1 and so on. Null is not replaced here, but every argument
        // comes from string.Format or a field that is already set.
        for (int i = 0; i < LX_param.Length; i++) { G_ComandoSQL.Parameters.AddWithValue("@p" + i, LX_param[i]); }
        G_ConectaBD.Open();
        try
        {
            SqlDataReader G_Registros = G_ComandoSQL.ExecuteReader();
            while (G_Registros.Read())
            {
                G_String = string.Format("{0}", G_Registros[0]);
            }
        }
        finally
        {
            // The finally block closes the connection even when the query throws.
            G_ConectaBD.Close();
        }
    }

}
