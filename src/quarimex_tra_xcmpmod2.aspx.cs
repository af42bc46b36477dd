/*
 * Runs without rendering anything. Page_Load copies the SG_ session values, using the SG_nope2 and
 * SG_archi2 keys, and trims SG_xreg. It makes one stored-procedure call with seven values led by
 * SG_id, stores the answer in Session["SG_mens"] and redirects to quarimex_tra_cmpfrm2.aspx.
 * A0_Exec binds its values to @p0, @p1 and so on and leaves the first column of the last row in
 * G_String.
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
using System.Web.SessionState;

public partial class t__quarimex_tra_xcmpmod2 : System.Web.UI.Page
{
    // Variables
    string G_String, G_Columnas;

    string LX_archi2 = "";
    string LX_sql = "";
    string LX_nusr = "";
    string LX_nmod = "";
    string LX_ntra = "";
    string LX_ntop = "";
    string LX_nope2 = "";

    string LX_sta1 = "";
    string LX_sta2 = "";
    string LX_sta3 = "";

    string LX_xreg = "";
    string LX_id = "";

    // Stored Procedure
    SqlConnection G_ConectaBD = new SqlConnection(ConfigurationManager.AppSettings["G_DatosBD"]);
    string G_Clave = "'<procedure-key>'";

    // En Expre Regul
    string[] G_Col = new string[10];

    protected void Page_Load(object sender, EventArgs e)
    {

        // AREA DE CARGA INICIAL ===============================================================

        LX_nusr = string.Format("{0}", Session["SG_nusr"]);
        LX_nmod = string.Format("{0}", Session["SG_nmod"]);
        LX_ntra = string.Format("{0}", Session["SG_ntra"]);
        LX_ntop = string.Format("{0}", Session["SG_ntop"]);
        LX_nope2 = string.Format("{0}", Session["SG_nope2"]);
        LX_archi2 = string.Format("{0}", Session["SG_archi2"]);
        LX_xreg = string.Format("{0}", Session["SG_xreg"]);
        LX_id = string.Format("{0}", Session["SG_id"]);

        LX_xreg = LX_xreg + "::";
        // Drops one trailing comma. "a,b," becomes "a,b,::" and then "a,b". Without a trailing
        // comma the "::" stays, so "a,b" ends as "a,b::".
        LX_xreg = LX_xreg.Replace(",::", "");


        // EJECUTA SI VALIDÓ OK ---------------------------------------
        A0_Exec("quarimex$2013..dt_t$_t$u @p0,@p1,@p2,@p3,@p4,@p5,@p6" + "," + G_Clave,
                         LX_id, LX_nusr, LX_nmod, LX_ntra, LX_ntop,
                         LX_nope2 + "|" + LX_archi2, LX_xreg);
        // @p5 joins LX_nope2 and LX_archi2 with '|', as in "7|f.txt". G_String starts as null and
        // is not reset, so a call with no rows stores null here. An exception skips this line and
        // the redirect.
        Session["SG_mens"] = G_String;




        // EJECUTA SI VALIDÓ OK ---------------------------------------
        Response.Redirect("quarimex_tra_cmpfrm2.aspx");

    }

    // A0_Exec Sin Resultados --------------------------------------------------------------------------
    protected void A0_Exec(string instruccionSQL)
    {
        A0_Exec(instruccionSQL, new string[0]);
    }

    // A0_Exec Con Parámetros --------------------------------------------------------------------------
    protected void A0_Exec(string instruccionSQL, params string[] valores)
    {
        SqlCommand procALMACEN = new SqlCommand(instruccionSQL, G_ConectaBD);
        for (int i = 0; i < valores.Length; i++)
        {
            // The i-th value binds to @p{i}, so values must follow the placeholder order in the
            // call text.
            procALMACEN.Parameters.AddWithValue("@p" + i, valores[i]);
        }
        G_ConectaBD.Open();

        SqlDataReader rs;

        try
        {
            rs = procALMACEN.ExecuteReader();
            while (rs.Read())
            {
                // Each row overwrites G_String, so the last row's first column remains. Errors
                // propagate once the finally block closes the connection.
                G_String = string.Format("{0}", rs[0]);
            }
        } finally {
            G_ConectaBD.Close();
       }
    }
 

}
