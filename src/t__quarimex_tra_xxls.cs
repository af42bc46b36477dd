/*
 * Runs four stored-procedure calls in a fixed order on page load and saves their results in
 * session state. The xlsmovcre call yields LX_archi, and the status call fills LX_sta1-3. The rqs
 * and cpycns calls then receive LX_archi together with the request values. All calls share one
 * connection, opened per command, and results come back only through fields. Each value must
 * therefore be copied out before the next call replaces it.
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


public class t__quarimex_tra_xxls : System.Web.UI.Page
{
    SqlConnection G_ConectaBD = new SqlConnection(System.Configuration.ConfigurationManager.AppSettings["G_DatosBD"]);
    string G_Clave="'<clave>'";
    string G_String,  G_Columnas;
    string[] G_Col=new string[10];

    string LX_archi
          ,LX_sql
          ,LX_nusr          ,LX_nmod          ,LX_ntra          ,LX_ntop          ,LX_nope
          ,LX_sta1          ,LX_sta2          ,LX_sta3;
    string  RQ_ao
          , RQ_id
          , RQ_xurl;
    protected void Page_Load(System.Object sender, System.EventArgs e)
    {
        //***************************************************
        RQ_xurl = string.Format("{0}", Session["RQ_xurl"]);
        // string.Format turns a missing session key into "", which is replaced by "0".
        if (RQ_xurl.Length.Equals(0)){ RQ_xurl = "0"; }
        //***************************************************
        RQ_ao = string.Format("{0}", Session["RQ_ao"]);
        if (RQ_ao.Length.Equals(0)){ RQ_ao = "0"; }
        //***************************************************
        RQ_id = string.Format("{0}", Session["RQ_id"]);
        // Only an empty value is replaced; a stored "0" passes unchanged as @p5 of the rqs call.
        if (RQ_id.Length.Equals(0)){ RQ_id = "0"; }
        //***************************************************
        LX_nusr=string.Format("{0}",Session["SG_nusr"]);
        LX_nmod=string.Format("{0}",Session["SG_nmod"]);
        LX_ntra=string.Format("{0}",Session["SG_ntra"]);
        LX_ntop=string.Format("{0}",Session["SG_ntop"]);
        LX_nope=string.Format("{0}",Session["SG_nope"]);

        //***************************************************
        A0_Exec("quarimex$2013..dt_t$_t$xlsmovcre 1,@p0,@p1,@p2,@p3,@p4"
                                             ,LX_nusr,LX_nmod,LX_ntra,LX_ntop,LX_nope
                                             );      LX_archi=G_String;

        //***************************************************
        Session["SG_archi"] = LX_archi ;

        //***************************************************
        A1_Exec2("quarimex$2013..dt_t$$_$sta @p0,@p1,@p2",LX_nmod,LX_ntra,LX_nope+"|"+LX_archi);
        
        // Copied from A1_Exec2's fields; with no result row they are still null when stored.
        Session["SG_sta1"] = LX_sta1 ;
        Session["SG_sta2"] = LX_sta2 ;
        Session["SG_sta3"] = LX_sta3 ;

        //***************************************************
        A0_Exec("quarimex$2013..dt_t$_t$rqs @p0,@p1,@p2,@p3,@p4,@p5,@p6,"+G_Clave
                                        ,LX_nmod,LX_ntra,LX_nope+"|"+LX_archi
                                        ,LX_nusr
                                        ,RQ_ao
                                        ,RQ_id
                                        ,RQ_xurl
                                        );
        //***************************************************
        A0_Exec("quarimex$2013..dt_t$_t$cpycns @p0,@p1,@p2,@p3,@p4,"+G_Clave,LX_nmod,LX_ntra,LX_nope,LX_nusr,LX_archi);

        // Written last, so an exception from any call ends the load before SG_segi is set.
        Session["SG_segi"] = "N";
    }
    /// <summary>
    /// Keeps the first column of the last row in G_String without clearing it first. A result with
    /// no rows therefore leaves the previous value, which is null on the first call, so LX_archi
    /// would be null.
    /// </summary>
    protected void A0_Exec(string instruccionSQL, params object[] valores){
        SqlCommand myCommand = new SqlCommand(instruccionSQL, G_ConectaBD);
        // Position i binds to @pi and null is sent as "". In the xlsmovcre call the literal 1
        // comes first and LX_nusr is @p0.
        for (int i = 0; i < valores.Length; i++)
        {  myCommand.Parameters.AddWithValue("@p"+i, valores[i] ?? "");   }
        G_ConectaBD.Open();
        try
        {
            SqlDataReader dr = myCommand.ExecuteReader();
            while (dr.Read())
            {  G_String =string.Format("{0}",dr[0]);   }
        }
        finally
        {
                G_ConectaBD.Close();
        }
    }    
    protected void A1_Exec2(string instruccionSQL, params object[] valores){
        SqlCommand myCommand = new SqlCommand(instruccionSQL, G_ConectaBD);
        for (int i = 0; i < valores.Length; i++)
        {  myCommand.Parameters.AddWithValue("@p"+i, valores[i] ?? "");   }
        G_ConectaBD.Open();
        
        try
        {
            SqlDataReader dr = myCommand.ExecuteReader();
            while (dr.Read())
            {
                // The ç join and split recovers the columns only while none contains ç; fewer than
                // three columns throws at dr[2].
                G_Columnas= string.Format("{0}ç{1}ç{2}",dr[0],dr[1],dr[2]); 
                G_Col=G_Columnas.Split('ç');
                LX_sta1 =G_Col[0];
                LX_sta2 =G_Col[1];
                LX_sta3 =G_Col[2];
    
            }
        }
        finally
        {
                G_ConectaBD.Close();
        }
    }    
}
