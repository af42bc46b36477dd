/*
 * Runs a fixed sequence of stored procedures for the session's operation and file: a preparation
 * call, a status read, a validation call and a second status read. Only when the second and third
 * status columns agree does it run the before, main and after procedures. Each of these writes its
 * text result to SG_mens, so the last one that returns a row sets the message. Otherwise SG_mens
 * asks for corrections. The page shows nothing and does not redirect.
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

public partial class _quarimex_tra_xpdvenv : System.Web.UI.Page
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
    string LX_segi;

    string LX_sta1;
    string LX_sta2;
    string LX_sta3;
    
    string LX_xreg;
    string LX_id;

    protected void Page_Load(object sender, EventArgs e)
    {
        // An empty or missing SG_segi becomes "N"; the value is passed only to the main procedure,
        // as @p5.
        LX_segi = string.Format("{0}", Session["SG_segi"]); if (LX_segi.Length.Equals(0)) { LX_segi="N"; }
        LX_nusr = string.Format("{0}", Session["SG_nusr"]);
        LX_nmod = string.Format("{0}", Session["SG_nmod"]);
        LX_ntra = string.Format("{0}", Session["SG_ntra"]);
        LX_ntop = string.Format("{0}", Session["SG_ntop"]);
        LX_nope = string.Format("{0}", Session["SG_nope"]);
        
        LX_archi = string.Format("{0}", Session["SG_archi"]);
        
        LX_xreg = string.Format("{0}", Session["SG_xreg"]);
        LX_id = string.Format("{0}", Session["SG_id"]);
        LX_xreg += "::"; LX_xreg = LX_xreg.Replace(",::", "");

//INICIA DIA
        A0_Exec("quarimex$2013..dt_t$_t$prep @p0,@p1,@p2,@p3," + G_Clave, LX_nmod, LX_ntra, LX_nope + "|" + LX_archi, LX_nusr);            
//VALIDACION
        K0_Exec("quarimex$2013..dt_t$_t$sta @p0,@p1,@p2," + G_Clave, LX_nmod, LX_ntra, LX_nope + "|" + LX_archi); A0_Exec("quarimex$2013..dt_t$_t$val @p0,@p1,@p2," + G_Clave, LX_nmod, LX_ntra, LX_nope + "|" + LX_archi); K0_Exec("quarimex$2013..dt_t$_t$sta @p0,@p1,@p2," + G_Clave, LX_nmod, LX_ntra, LX_nope + "|" + LX_archi);            
        // Uses the second status read, taken after validation, whose values overwrite the first.
        // For example "12" and "12" run the process, while "10" and "12" skip it. If that read
        // returns no row, LX_sta2 and LX_sta3 keep what the first read left.
        if (LX_sta2.Equals(LX_sta3))        
        { 
//PROCESO PRINCIPAL ANTES
            A0_Exec("quarimex$2013..dt_t$_t$lproc_ant @p0,@p1,@p2,@p3,@p4," + G_Clave, LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi); Session["SG_mens"] = G_String;
//PROCESO PRINCIPAL
            A0_Exec("quarimex$2013..dt_t$_t$lact @p0,@p1,@p2,@p3,@p4,@p5," + G_Clave, LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi, LX_segi); Session["SG_mens"] = G_String;
//PROCESO PRINCIPAL DESPUES
            A0_Exec("quarimex$2013..dt_t$_t$lproc_des @p0,@p1,@p2,@p3,@p4," + G_Clave, LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi); Session["SG_mens"] = G_String;
        }
        else
        { Session["SG_mens"] = "Necesitas Corregir ,Revisa el Diagnostico?"; }
    }

    protected void A0_Exec(string instruccionSQL, params string[] e_valores)
    {
        SqlCommand comando = new SqlCommand(instruccionSQL, G_ConectaBD);
        for (int i = 0; i < e_valores.Length; i++) { comando.Parameters.AddWithValue("@p" + i, e_valores[i]); }
        G_ConectaBD.Open();
        // G_String is not reset, so a procedure that returns no rows leaves the previous call's
        // text, which is then stored in SG_mens again.
        try { SqlDataReader registro = comando.ExecuteReader(); while (registro.Read()) { G_String = string.Format("{0}", registro[0]); } }
        finally { G_ConectaBD.Close(); }
    }

    /// <summary>
    /// Reads three columns per row and keeps the last row's values in LX_sta1 to LX_sta3; a column
    /// containing 'ç' would shift them.
    /// </summary>
    protected void K0_Exec(string instruccionSQL, params string[] e_valores)
    {
        SqlCommand comando = new SqlCommand(instruccionSQL, G_ConectaBD);
        for (int i = 0; i < e_valores.Length; i++) { comando.Parameters.AddWithValue("@p" + i, e_valores[i]); }
        G_ConectaBD.Open();
        try
        {
            SqlDataReader registro = comando.ExecuteReader();
            while (registro.Read()) 
            { 
                G_Columnas = string.Format("{0}ç{1}ç{2}", registro[0], registro[1], registro[2]);
                G_Col = G_Columnas.Split('ç');
                LX_sta1 = G_Col[0];
                LX_sta2 = G_Col[1];
                LX_sta3 = G_Col[2];
            }
        }
        finally { G_ConectaBD.Close(); }
    }

}
