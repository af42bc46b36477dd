/*
 * Starts an input run for the session user. It gets an output file name from the database and
 * reads that file's three status values. It then records a request header, copies records and
 * sends the user on to the transfer form. Every input comes from Session and every result goes
 * back to Session. The calls must run in this order, because the file name from the first call
 * feeds all the later ones.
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

public partial class t__quarimex_tra_lent_ent : System.Web.UI.Page
{
    SqlConnection G_ConectaBD = new SqlConnection(ConfigurationManager.AppSettings["G_DatosBD"]);
    string G_Clave = "<CLAVE>";
    string G_String; string G_Columnas;
    string[] G_Col = new string[10];
    string LX_archi; string LX_sql;
    string LX_nusr; string LX_nmod; string LX_ntra;
    string LX_ntop; string LX_nope;
    string LX_sta1; string LX_sta2; string LX_sta3;
    string RQ_ao; string RQ_id; string RQ_xurl;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Empty session values fall back to defaults. RQ_xurl and RQ_ao become "0", and RQ_id
        // becomes "1" whether it is empty or "0".
        RQ_xurl = string.Format("{0}", Session["RQ_xurl"]); if (RQ_xurl.Length.Equals(0)) { RQ_xurl = "0"; }
        RQ_ao = string.Format("{0}", Session["RQ_ao"]); if (RQ_ao.Length.Equals(0)) { RQ_ao = "0"; }
        RQ_id = string.Format("{0}", Session["RQ_id"]); if (RQ_id.Length.Equals(0) || RQ_id.Equals("0")) { RQ_id = "1"; }

        LX_nusr = string.Format("{0}", Session["SG_nusr"]);   // NUSR
        LX_nmod = string.Format("{0}", Session["SG_nmod"]);   // # Modulo
        LX_ntra = string.Format("{0}", Session["SG_ntra"]);   // # Inter-Tra
        LX_ntop = string.Format("{0}", Session["SG_ntop"]);   // # Intra-Tra 

        // Le damos un estructura de entrada.
        LX_nope = string.Format("{0}", Session["SG_nope"]);   // Estructura


        // Se asigna el Archivo de Salida.    
        A0_Exec("quarimex$2013..dt_t$$_$linmovcre 1,@p0,@p1,@p2,@p3,@p4", LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope);
        // LX_archi gets the first column of the last row that linmovcre returned. If it returned
        // no rows, LX_archi is the earlier G_String, which is null on this first call.
        LX_archi = G_String;

        Session["SG_archi"] = LX_archi; // Asignamos  para determinar el Archivo de Entrada y Validaciones.

        // Estatus del Archivo de Entrada
        A1_Exec2("quarimex$2013..dt_t$$_$sta @p0,@p1,@p2", LX_nmod, LX_ntra, LX_nope + "|" + LX_archi);
        // These are columns 0 to 2 of the last status row. With no rows they stay null, and null
        // is stored in Session.
        Session["SG_sta1"] = LX_sta1; Session["SG_sta2"] = LX_sta2; Session["SG_sta3"] = LX_sta3; // Asignamos sus Variables.

        // Se LLama a la Rutina que graba el PRE encabezado en la tabla de Requisicion de Servicio. = El encabezado
        A0_Exec("quarimex$2013..dt_t$_t$rqs @p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7", LX_nmod, LX_ntra, LX_nope + "|" + LX_archi, LX_nusr, RQ_ao, RQ_id, RQ_xurl, G_Clave);

        // --------------------- Copiando registros Irr.
        A0_Exec("quarimex$2013..dt_t$_t$cpycns @p0,@p1,@p2,@p3,@p4,@p5", LX_nmod, LX_ntra, LX_nope, LX_nusr, LX_archi, G_Clave);

        // Set only after the header and copy procedures have run; their replies are not read.
        Session["SG_segi"] = "N"; Session["SG_debuger"] = "0";
        Response.Redirect("quarimex_tra_xflifrm.aspx");

    }

    protected void A0_Exec(String instruccionSQL, params string[] LX_param)
    {
        SqlCommand G_ComandoSQL = new SqlCommand(instruccionSQL, G_ConectaBD);
        // Parameters are named @p0, @p1 and so on in argument order, to match the placeholders in
        // the command text. A null argument is sent as an empty string.
        for (int i = 0; i < LX_param.Length; i++) { G_ComandoSQL.Parameters.AddWithValue("@p" + i, LX_param[i] ?? ""); }
        G_ConectaBD.Open();
        try
        {
            SqlDataReader G_Registros = G_ComandoSQL.ExecuteReader();
            // Each row overwrites G_String, so only the last row's first column survives.
            while (G_Registros.Read())
            {
                G_String = string.Format("{0}", G_Registros[0]);
            }
        }
        finally
        {
            // Closing in finally leaves the shared connection closed even when the query throws,
            // so the next helper can Open it again.
            G_ConectaBD.Close();
        }
    }

    protected void A1_Exec2(String instruccionSQL, params string[] LX_param)
    {
        SqlCommand G_ComandoSQL = new SqlCommand(instruccionSQL, G_ConectaBD);
        for (int i = 0; i < LX_param.Length; i++) { G_ComandoSQL.Parameters.AddWithValue("@p" + i, LX_param[i] ?? ""); }
        G_ConectaBD.Open();
        try
        {
            SqlDataReader G_Registros = G_ComandoSQL.ExecuteReader();
            while (G_Registros.Read())
            {
                // The first three columns are joined with ç and split back apart. LX_sta1, LX_sta2
                // and LX_sta3 receive columns 0, 1 and 2 of the last row.
                G_Columnas = string.Format("{0}ç{1}ç{2}", G_Registros[0], G_Registros[1], G_Registros[2]); G_Col = G_Columnas.Split('ç');
                LX_sta1 = G_Col[0]; LX_sta2 = G_Col[1]; LX_sta3 = G_Col[2];
            }
        }
        finally
        {
            G_ConectaBD.Close();
        }
    }

}
