/*
 * Runs two stored procedures with session values, saves the last result as SG_mens and redirects
 * to the form page. Before that, SG_xreg is trimmed of one trailing comma. Both calls go through
 * A0_Exec on one shared connection, and results pass back in G_String.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
public class t__quarimex_tra_xxlsins : System.Web.UI.Page
{
    SqlConnection G_ConectaBD = new SqlConnection(System.Configuration.ConfigurationManager.AppSettings["G_DatosBD"]);
    string G_Clave="'<clave>'";
    string G_String,  G_Columnas;
    string[] G_Col=new string[10];

    string LX_archi
    ,LX_sql
    ,LX_nusr    ,LX_nmod    ,LX_ntra    ,LX_ntop    ,LX_nope
    ,LX_sta1    ,LX_sta2    ,LX_sta3;
    string LX_xreg;
    protected HtmlForm form1;
    protected void Page_Load(System.Object sender, System.EventArgs e)
    {
        LX_nusr=string.Format("{0}",Session["SG_nusr"]);
        LX_nmod=string.Format("{0}",Session["SG_nmod"]);
        LX_ntra=string.Format("{0}",Session["SG_ntra"]);
        LX_ntop=string.Format("{0}",Session["SG_ntop"]);
        LX_nope=string.Format("{0}",Session["SG_nope"]);
        LX_archi=string.Format("{0}",Session["SG_archi"]);
        LX_xreg=string.Format("{0}",Session["SG_xreg"]);
        // "a,b," becomes "a,b"; a list without a trailing comma, such as "a,b", becomes "a,b::".
        LX_xreg=LX_xreg+"::"; LX_xreg=LX_xreg.Replace(",::","");
       
        A0_Exec("quarimex$2013..dt_t$_t$i @p0,@p1,@p2,@p3,@p4,@p5,"+G_Clave
        ,LX_nusr,LX_nmod,LX_ntra,LX_ntop,LX_nope+"|"+LX_archi,LX_xreg);

                A0_Exec("quarimex$2013..dt_t$_t$agrega @p0,@p1,@p2,@p3,"+G_Clave
                ,LX_nmod,LX_ntra,LX_nope+"|"+LX_archi,LX_nusr);
        // G_String holds the agrega result, or the first call's result if agrega returned no rows.
        Session["SG_mens"] =G_String;
        // Redirect(url) ends the response, so this page never renders.
        Response.Redirect("quarimex_tra_xlsfrm.aspx");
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
}
