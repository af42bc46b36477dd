/*
 * Fetches one value keyed by SG_nope into the public LX_body and a status keyed by SG_nusr. When
 * the status is "9" it redirects; otherwise it data-binds the page so that binding expressions can
 * read LX_body. Both lookups run one after the other through A0_Exec on the shared connection.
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
public class t__quarimex_tra_xflivali_i : System.Web.UI.Page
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

    /// <summary>
    /// Public so that data-binding expressions evaluated by DataBind can read it.
    /// </summary>
    public string LX_body="";
    string LX_sta9="";
    protected System.Web.UI.WebControls.Image img_loading;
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
        LX_id=string.Format("{0}",Session["SG_id"]);
        LX_xreg=LX_xreg+"::"; LX_xreg=LX_xreg.Replace(",::","");

        A0_Exec("quarimex$2013..dt_t$_t$f$body001 @p0,"+G_Clave,LX_nope);
        LX_body=G_String;

        A0_Exec("quarimex$2013..dt_a$$_$$sss_p @p0,"+G_Clave,LX_nusr);
        LX_sta9=G_String;

        // Only the exact string "9" redirects; an empty result from a query with no rows falls
        // through to DataBind.
        if (LX_sta9.Equals("9")){
            // Redirect(url) ends the response, so DataBind is not reached on this path.
            Response.Redirect("quarimex_tra_xflifrm.aspx");
        }

        DataBind();



    }
    /// <summary>
    /// Last row's first column goes to G_String; with no row it is empty, so LX_sta9 never
    /// repeats the body value.
    /// </summary>
    protected void A0_Exec(string instruccionSQL, params object[] valores){
        SqlCommand myCommand = new SqlCommand(instruccionSQL, G_ConectaBD);
        for (int i = 0; i < valores.Length; i++)
        {  myCommand.Parameters.AddWithValue("@p"+i, valores[i] ?? "");   }
        G_ConectaBD.Open();
        try
        {
            SqlDataReader dr = myCommand.ExecuteReader();
            // This is set after ExecuteReader, so if the command throws, G_String keeps the
            // earlier value while the exception still leaves Page_Load.
            G_String = "";
            while (dr.Read())
            {  G_String =string.Format("{0}",dr[0]);   }
        }
        finally
        {
                G_ConectaBD.Close();
        }
    }    
}
