/*
 * Runs four stored-procedure calls in a fixed order on page load and saves their results in
 * session state. The first call's single value becomes LX_archi, which later calls receive either
 * alone or joined as "nope|archi". The status call fills LX_sta1-3, and the last two calls also
 * get the request values and G_Clave. Both helpers share one connection, open it per command and
 * pass results back only through fields. Each value must therefore be copied out before the next
 * call overwrites it.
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


public class t__quarimex_tra_lent : System.Web.UI.Page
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
        // string.Format turns a missing session key into "" rather than null, so this test catches
        // it and sends "0" instead.
        if (RQ_xurl.Length.Equals(0)){ RQ_xurl = "0"; }
        //***************************************************
        RQ_ao = string.Format("{0}", Session["RQ_ao"]);
        if (RQ_ao.Length.Equals(0)){ RQ_ao = "0"; }
        //***************************************************
        RQ_id = string.Format("{0}", Session["RQ_id"]);
        // Here "0" is also replaced, so @p5 of the rqs call is never "0" or empty.
        if (RQ_id.Length.Equals(0) || RQ_id.Equals("0")){ RQ_id = "1"; }
        //***************************************************
        LX_nusr=string.Format("{0}",Session["SG_nusr"]);
        LX_nmod=string.Format("{0}",Session["SG_nmod"]);
        LX_ntra=string.Format("{0}",Session["SG_ntra"]);
        LX_ntop=string.Format("{0}",Session["SG_ntop"]);
        LX_nope=string.Format("{0}",Session["SG_nope"]);

        //***************************************************
        A0_Exec("quarimex$2013..dt_t$$_$linmovcre 1,@p0,@p1,@p2,@p3,@p4"
                                             ,LX_nusr,LX_nmod,LX_ntra,LX_ntop,LX_nope
                                             );      LX_archi=G_String;

        //***************************************************
        Session["SG_archi"] = LX_archi ;

        //***************************************************
        A1_Exec2("quarimex$2013..dt_t$$_$sta @p0,@p1,@p2",LX_nmod,LX_ntra,LX_nope+"|"+LX_archi);
        
        // A1_Exec2 leaves the last row's three columns in LX_sta1-3; with no result row they are
        // still null when stored.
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

        // These flags are written only after every procedure call returned, because an exception
        // from any call ends the load first.
        Session["SG_segi"] = "N";
        Session["SG_debuger"] = "0";
    }
    protected void A0_Exec(string instruccionSQL, params object[] valores){
        SqlCommand myCommand = new SqlCommand(instruccionSQL, G_ConectaBD);
        // A null argument is sent as "". Position i must match @pi in the text: in the linmovcre
        // call the literal 1 comes first and LX_nusr is @p0.
        for (int i = 0; i < valores.Length; i++)
        {  myCommand.Parameters.AddWithValue("@p"+i, valores[i] ?? "");   }
        // The shared connection is closed in finally even if the procedure or the reading fails, so
        // the next call can open it again; only an exception from Open skips that finally.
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
                // Joining with ç and splitting recovers the three columns only while none of them
                // contains ç. A result with fewer than three columns throws at dr[2].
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
