/*
 * Runs when the page loads: it reads the user, module, transaction and operation identifiers and
 * three request values from session, then calls four stored procedures in a fixed order on one
 * shared connection. The name returned by the first call is stored as SG_archi. That name is
 * joined to the operation with "|" and passed to the next three calls. A0_Exec keeps the first
 * column of the last row in G_String. A1_Exec2 splits the first three columns of the last row into
 * LX_sta1 to LX_sta3, which are copied to session.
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

public partial class _quarimex_tra_xent : System.Web.UI.Page
{
    /// <summary>
    /// Shared by both helpers; each opens it and closes it around a single command, so the calls
    /// run one after another.
    /// </summary>
    System.Data.SqlClient.SqlConnection G_ConectaBD = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationManager.AppSettings["G_DatosBD"]);
    
    string G_String;
    string G_Columnas;
    /// <summary>
    /// Appended word for word as the last argument of two EXEC texts rather than sent as a
    /// parameter.
    /// </summary>
    string G_Clave = "'CLAVE_PLACEHOLDER'";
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
    
    string RQ_ao;
    string RQ_id;
    string RQ_xurl;
    
    protected void Page_Load(object sender, EventArgs e)
    {
        // Formatting with {0} turns a missing session key into an empty string, not null, so the
        // length checks below are always safe.
        RQ_xurl = String.Format("{0}", Session["RQ_xurl"]);
        if (RQ_xurl.Length.Equals(0)) { RQ_xurl = "0"; }
        
        RQ_ao = String.Format("{0}", Session["RQ_ao"]);
        if (RQ_ao.Length.Equals(0)) { RQ_ao = "0"; }
        
        RQ_id = String.Format("{0}", Session["RQ_id"]);
        // An empty id or an id of "0" becomes "1"; empty ao and xurl values become "0".
        if (RQ_id.Length.Equals(0) || RQ_id.Equals("0")){ RQ_id = "1"; }
        
        LX_nusr = String.Format("{0}", Session["SG_nusr"]);
        LX_nmod = String.Format("{0}", Session["SG_nmod"]);
        LX_ntra = String.Format("{0}", Session["SG_ntra"]);
        LX_ntop = String.Format("{0}", Session["SG_ntop"]);
        LX_nope = String.Format("{0}", Session["SG_nope"]);
          
      A0_Exec("EXEC quarimex$2013..dt_t$$_$linmovcre 1,@p0,@p1,@p2,@p3,@p4", LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope);
        // If the call returned no rows, G_String was never assigned, so LX_archi is null here.
        LX_archi = G_String;
        Session["SG_archi"] = LX_archi;
        
        A1_Exec2("EXEC quarimex$2013..dt_t$$_$sta @p0,@p1,@p2", LX_nmod, LX_ntra, LX_nope + "|" + LX_archi);
        Session["SG_sta1"] = LX_sta1;
        Session["SG_sta2"] = LX_sta2;
        Session["SG_sta3"] = LX_sta3;
        
      // The results of this call and the next are not read.
      A0_Exec("EXEC quarimex$2013..dt_t$_t$rqs @p0,@p1,@p2,@p3,@p4,@p5,@p6," + this.G_Clave, LX_nmod, LX_ntra, LX_nope + "|" + LX_archi, LX_nusr, RQ_ao, RQ_id, RQ_xurl);
      A0_Exec("EXEC quarimex$2013..dt_t$_t$cpycns @p0,@p1,@p2,@p3,@p4," + this.G_Clave, LX_nmod, LX_ntra, LX_nope, LX_nusr, LX_archi);

//--------------------------------------------------------
// Limpiar token de grabación de registros para edición...
//--------------------------------------------------------
        Session["SG_segi"] = "N";
    }
//--------------------------------------------------------
# region SQL.
 
    protected void A0_Exec(string instruccionSQL, params object[] L_param)
    {
        System.Data.SqlClient.SqlCommand bdatos = new System.Data.SqlClient.SqlCommand(instruccionSQL, G_ConectaBD);
        // Parameters are named @p0, @p1 and so on in argument order, and null arguments are sent
        // as empty strings.
        for (int i = 0; i < L_param.Length; i++) { bdatos.Parameters.AddWithValue("@p" + i, L_param[i] ?? ""); }
	
	    G_ConectaBD.Open();
        
		try
        {
            System.Data.SqlClient.SqlDataReader L_data = bdatos.ExecuteReader();
            while (L_data.Read())
            {
                // Overwritten on each row, so only the last row's first column remains.
                G_String = String.Format("{0}", L_data[0]);
            }
        }
		finally
		{
		G_ConectaBD.Close();
		}
    }

    protected void A1_Exec2(string instruccionSQL, params object[] L_param)
    {
        System.Data.SqlClient.SqlCommand bdatos = new System.Data.SqlClient.SqlCommand(instruccionSQL, G_ConectaBD);
        for (int i = 0; i < L_param.Length; i++) { bdatos.Parameters.AddWithValue("@p" + i, L_param[i] ?? ""); }
	
	    G_ConectaBD.Open();
        
		try
        {
            System.Data.SqlClient.SqlDataReader L_data = bdatos.ExecuteReader();
            while (L_data.Read())
            {
                // The three columns are joined with 'ç' and split back into the status fields;
                // with no rows, the fields stay null.
                G_Columnas = String.Format("{0}ç{1}ç{2}", L_data[0], L_data[1], L_data[2]);
                G_Col = G_Columnas.Split('ç');
                LX_sta1 = G_Col[0];
                LX_sta2 = G_Col[1];
                LX_sta3 = G_Col[2];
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
