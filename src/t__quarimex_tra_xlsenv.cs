/*
 * Validates and loads an input file. A preparation step and a validation step each run, and each
 * is followed by a status read. Only when two of the status values match do three processing
 * procedures run in sequence. Status values live in the fields LX_sta1 to LX_sta3, which K0_Exec
 * fills. Text replies pass through G_String into Session["SG_mens"]. Both outcomes end with a
 * redirect to the same list form, which shows that message.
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

public partial class t__quarimex_tra_xlsenv : System.Web.UI.Page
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
    string LX_segi;
    string LX_sta1; string LX_sta2; string LX_sta3;

    string LX_xreg;
    string LX_id;


    protected void Page_Load(object sender, EventArgs e)
    {
        LX_segi = string.Format("{0}", Session["SG_segi"]);
        if (LX_segi.Length.Equals(0)) { LX_segi = "N"; }             // Activa (S) o Desactiva (N) acciones de DEBUG.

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

        A0_Exec("quarimex$2013..dt_t$_t$prep @p0,@p1,@p2,@p3,@p4", LX_nmod, LX_ntra, LX_nope + "|" + LX_archi, LX_nusr, G_Clave);
        // A status read replaces LX_sta1 to LX_sta3 only when it returns a row. The comparison
        // below therefore uses the second read, unless that read returned nothing.
        K0_Exec("quarimex$2013..dt_t$_t$sta @p0,@p1,@p2,@p3", LX_nmod, LX_ntra, LX_nope + "|" + LX_archi, G_Clave);
        A0_Exec("quarimex$2013..dt_t$_t$val @p0,@p1,@p2,@p3", LX_nmod, LX_ntra, LX_nope + "|" + LX_archi, G_Clave);
        K0_Exec("quarimex$2013..dt_t$_t$sta @p0,@p1,@p2,@p3", LX_nmod, LX_ntra, LX_nope + "|" + LX_archi, G_Clave);

        // Processing runs only when the second and third status values match. If no status row was
        // ever returned, LX_sta2 is null and this Equals call throws.
        if (LX_sta2.Equals(LX_sta3))
        {
            A0_Exec("quarimex$2013..dt_t$_t$lproc_ant @p0,@p1,@p2,@p3,@p4,@p5", LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi, G_Clave);
            Session["SG_mens"] = G_String;

            // LX_segi, which is "N" unless Session sets it, goes only to this middle procedure.
            A0_Exec("quarimex$2013..dt_t$_t$lact @p0,@p1,@p2,@p3,@p4,@p5,@p6", LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi, LX_segi, G_Clave);
            Session["SG_mens"] = G_String;

            A0_Exec("quarimex$2013..dt_t$_t$lproc_des @p0,@p1,@p2,@p3,@p4,@p5", LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi, G_Clave);
            // SG_mens is overwritten after each step, so the form shows the reply from lproc_des.
            // If lproc_des returns no rows, the reply from lact stays.
            Session["SG_mens"] = G_String;
        }
        else
        {
            // No processing procedure runs on this path.
            Session["SG_mens"] = "Necesitas Corregir ,Revisa el Diagnostico?";
        }

        Response.Redirect("quarimex_tra_xlsfrm.aspx");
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
            while (G_Registros.Read())
            {
                // Only the first column of the last row is kept.
                G_String = string.Format("{0}", G_Registros[0]);
            }
        }
        finally
        {
            G_ConectaBD.Close();
        }
    }
    protected void K0_Exec(String instruccionSQL, params string[] LX_param)
    {
        SqlCommand G_ComandoSQL = new SqlCommand(instruccionSQL, G_ConectaBD);
        for (int i = 0; i < LX_param.Length; i++) { G_ComandoSQL.Parameters.AddWithValue("@p" + i, LX_param[i]); }
        G_ConectaBD.Open();
        try
        {
            SqlDataReader G_Registros = G_ComandoSQL.ExecuteReader();
            while (G_Registros.Read())
            {
                // After the ç join and split, columns 0, 1 and 2 of the last row become LX_sta1,
                // LX_sta2 and LX_sta3. A row with fewer than three columns throws on the indexer.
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
