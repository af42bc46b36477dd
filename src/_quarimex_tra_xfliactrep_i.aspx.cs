/*
 * On each load, fetches text for the session's operation into the public LX_body, then reads a
 * status for the user. A status of "9" sends the browser to quarimex_tra_xfliactrep_ir.aspx; any
 * other status lets DataBind run so binding expressions can use LX_body.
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
using System.Web.Profile;

public partial class _quarimex_tra_xfliactrep_i : System.Web.UI.Page
{
    SqlConnection G_ConectaBD = new SqlConnection(ConfigurationManager.AppSettings["G_DatosBD"]);
    string G_Clave = @"'CLAVE_PLACEHOLDER'";
    string G_String;
    string G_Columnas;
    string[] G_Col = new string[10];

    string LX_archi;
    string LX_sql;

    string LX_nusr;
    string LX_nmod;
    string LX_ntra;
    string LX_ntop;
    string LX_nope;

    string LX_sta1;
    string LX_sta2;
    string LX_sta3;
    
    string LX_xreg;
    string LX_id;

    public string LX_body = "";
    string LX_sta9 = "";
        
    protected void Page_Load(object sender, EventArgs e)
    {
        LX_nusr = string.Format("{0}", Session["SG_nusr"]);
        LX_nmod = string.Format("{0}", Session["SG_nmod"]);
        LX_ntra = string.Format("{0}", Session["SG_ntra"]);
        LX_ntop = string.Format("{0}", Session["SG_ntop"]);
        LX_nope = string.Format("{0}", Session["SG_nope"]);
        
        LX_archi = string.Format("{0}", Session["SG_archi"]);
        
        LX_xreg = string.Format("{0}", Session["SG_xreg"]);
        LX_id = string.Format("{0}", Session["SG_id"]);
        LX_xreg += "::"; LX_xreg = LX_xreg.Replace(",::", "");
//CUERPO
        A0_Exec("quarimex$2013..dt_t$_t$f$body001 @p0," + G_Clave, LX_nope); LX_body = G_String;
        // Runs after the body query; only "9" redirects, and any other value, including the empty
        // string, stays on this page.
        A0_Exec("quarimex$2013..dt_a$$_$$sss_p @p0," + G_Clave, LX_nusr); LX_sta9=G_String;
        if (LX_sta9.Equals("9"))
        { 
            Response.Redirect("quarimex_tra_xfliactrep_ir.aspx");
            // return keeps DataBind from running on the redirect path.
            return; 
        }
        this.DataBind();
    }

    protected void A0_Exec(string instruccionSQL, params string[] e_valores)
    {
        SqlCommand comando = new SqlCommand(instruccionSQL, G_ConectaBD);
        for (int i = 0; i < e_valores.Length; i++) { comando.Parameters.AddWithValue("@p" + i, e_valores[i]); }
        G_ConectaBD.Open();
        // G_String is reset to "" before reading, so a call with no rows yields "" instead of the
        // previous call's result; LX_sta9 therefore never holds the body text.
        try { SqlDataReader registro = comando.ExecuteReader(); G_String = ""; while (registro.Read()) { G_String = string.Format("{0}", registro[0]); } }
        finally { G_ConectaBD.Close(); }
    }

}
