using System;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class _quarimex_tra_xlsenv_i : System.Web.UI.Page
{
    //Control de conexion a la base de datos
    SqlConnection G_ConectaBD = new SqlConnection(ConfigurationManager.AppSettings["G_DatosBD"]);
    String G_Clave = "'CLAVE_PLACEHOLDER'";

    String[] G_Col = new String[10];
    String G_String;
    string G_Columnas;

    String       LX_archi, LX_sql, LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope;
    String       LX_sta1, LX_sta2, LX_sta3, LX_xreg, LX_id, LX_sta9 = "";
    public String LX_body = "";

    protected void Page_Load(object sender, EventArgs e)
    {

        //Guarda en variable
        LX_nusr = String.Format("{0}", Session["SG_nusr"]);
        LX_nmod = String.Format("{0}", Session["SG_nmod"]);
        LX_ntra = String.Format("{0}", Session["SG_ntra"]);
        LX_ntop = String.Format("{0}", Session["SG_ntop"]);
        LX_nope = String.Format("{0}", Session["SG_nope"]);
        LX_archi = String.Format("{0}", Session["SG_archi"]);
        LX_xreg  = String.Format("{0}", Session["SG_xreg"]);
        LX_id    = String.Format("{0}", Session["SG_id"]);

        // Appending "::" and then removing ",::" removes one trailing comma, so "1,2," becomes
        // "1,2". Without a trailing comma the marker stays, so "1,2" becomes "1,2::".
        LX_xreg += "::";
        LX_xreg = LX_xreg.Replace(",::", "");


        //Carga un texto sin formato
        A0_Exec("quarimex$2013..dt_t$_t$f$body001 @p0," + G_Clave, LX_nope);
        LX_body = G_String;








        //Detecta el cambio en los datos
        A0_Exec("quarimex$2013..dt_a$$_$$sss_p @p0," + G_Clave, LX_nusr);        //trae ultimo registro en reader[][]
        // G_String is cleared inside A0_Exec, so no rows means LX_sta9 is empty. Only an exact "9"
        // redirects.
        LX_sta9 = G_String;

        if (LX_sta9.Equals("9"))
        {
            // Redirect ends the response at this point, so DataBind is not reached.
            Response.Redirect("quarimex_tra_xlsfrm.aspx");
        }

        DataBind();


    } //Cierre del procedimiento: Page_Load


    //------->Ejecuta instruccion SQL
    //------->LX_nusr, LX_nmod, LX_ntra, LX_nope
    protected void A0_Exec(String instruccionSQL, params object[] valores)
    {
        //Gatillo de apertura de datos

        G_ConectaBD.Open(); //Abrir BD
        SqlCommand cmd = new SqlCommand(instruccionSQL, G_ConectaBD);
        for (int i = 0; i < valores.Length; i++)
        {
            cmd.Parameters.AddWithValue("@p" + i, valores[i]);
        }
        try
        {
          // G_String starts empty, so a call with no rows returns "". With several rows, only the
          // last row's first column survives.
          SqlDataReader reader = cmd.ExecuteReader();
          G_String = "";
          while (reader.Read())
          {

          //Prepara Variables
          G_String         = String.Format("{0}", reader[0]);

          }

        }
        finally
        {
            // Cierre conexion a la base de datos
            G_ConectaBD.Close();
        } 
    } //A0_Exec - Ejecuta instruccion SQL





}
