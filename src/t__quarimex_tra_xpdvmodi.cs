/*
 * Runs five stored-procedure calls in a fixed order, using values held in session: SG_id, the
 * trimmed SG_xreg list and the joined "nope|archi" key. Only the first call's result leaves the
 * page, saved as SG_mens. A0_Exec and K0_Exec share one connection and report through fields that
 * each later call overwrites. No redirect follows, so the page renders normally afterwards.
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
public class t__quarimex_tra_xpdvmodi : System.Web.UI.Page
{
    SqlConnection G_ConectaBD = new SqlConnection(System.Configuration.ConfigurationManager.AppSettings["G_DatosBD"]);
    string G_Clave="'<clave>'";
	string G_String,  G_Columnas;
    string[] G_Col=new string[10];

	string LX_archi
	,LX_sql
	,LX_nusr	,LX_nmod	,LX_ntra	,LX_ntop	,LX_nope
    ,LX_sta1	,LX_sta2	,LX_sta3;
    string LX_xreg,LX_id;
    protected void Page_Load(System.Object sender, System.EventArgs e)
    {
        LX_nusr=string.Format("{0}",Session["SG_nusr"]);
        LX_nmod=string.Format("{0}",Session["SG_nmod"]);
        LX_ntra=string.Format("{0}",Session["SG_ntra"]);
        LX_ntop=string.Format("{0}",Session["SG_ntop"]);
        LX_nope=string.Format("{0}",Session["SG_nope"]);
        LX_archi=string.Format("{0}",Session["SG_archi"]);
        LX_xreg=string.Format("{0}",Session["SG_xreg"]);
        LX_id=string.Format("{0}",Session["SG_id"]);
        // Drops one trailing comma: "1,2," becomes "1,2", while a list without one keeps "::" on
        // the end.
        LX_xreg=LX_xreg+"::"; LX_xreg=LX_xreg.Replace(",::","");

        A0_Exec("quarimex$2013..dt_t$_t$u @p0,@p1,@p2,@p3,@p4,@p5,@p6,"+G_Clave
        ,LX_id,LX_nusr,LX_nmod,LX_ntra,LX_ntop,LX_nope+"|"+LX_archi,LX_xreg);
		// Copied at once because the next A0_Exec call overwrites G_String; if this first call
		// returned no rows, the value is still null here.
		Session["SG_mens"] =G_String;

        A0_Exec("quarimex$2013..dt_t$_t$prep @p0,@p1,@p2,@p3,"+G_Clave
            ,LX_nmod,LX_ntra,LX_nope+"|"+LX_archi,LX_nusr);

        // K0_Exec puts the last row's three columns into LX_sta1-3, and the repeated status call
        // after val replaces them.
        K0_Exec("quarimex$2013..dt_t$_t$sta @p0,@p1,@p2,"+G_Clave
            ,LX_nmod,LX_ntra,LX_nope+"|"+LX_archi);

        A0_Exec("quarimex$2013..dt_t$_t$val @p0,@p1,@p2,"+G_Clave
            ,LX_nmod,LX_ntra,LX_nope+"|"+LX_archi);

        K0_Exec("quarimex$2013..dt_t$_t$sta @p0,@p1,@p2,"+G_Clave
            ,LX_nmod,LX_ntra,LX_nope+"|"+LX_archi);



    }
    protected void A0_Exec(string instruccionSQL, params object[] valores){
        SqlCommand myCommand = new SqlCommand(instruccionSQL, G_ConectaBD);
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
    /// <summary>
    /// Binds like A0_Exec, but joins each row's three columns with ç and splits them back into
    /// LX_sta1-3. This holds only while no column contains ç, and fewer than three columns throws
    /// at dr[2].
    /// </summary>
    protected void K0_Exec(string instruccionSQL, params object[] valores){
        SqlCommand myCommand = new SqlCommand(instruccionSQL, G_ConectaBD);
        for (int i = 0; i < valores.Length; i++)
        {  myCommand.Parameters.AddWithValue("@p"+i, valores[i] ?? "");   }
        G_ConectaBD.Open();
        
        try
        {
            SqlDataReader dr = myCommand.ExecuteReader();
            while (dr.Read())
            {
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
