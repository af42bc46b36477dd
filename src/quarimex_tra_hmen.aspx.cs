/*
 * On the first request this runs one fixed stored-procedure call, keeps the first 'ç'-separated
 * piece of the first column in LX_body, then data-binds the page. The start image button sends the
 * user to quarimex_tra_inifrm.aspx.
 */
using System;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;


public partial class t__quarimex_tra_hmen : System.Web.UI.Page
{
    // Variables
    string G_Columnas;
    public string LX_body = "";

    // Stored Procedure
    SqlConnection G_ConectaBD = new SqlConnection(ConfigurationManager.AppSettings["G_DatosBD"]);
    string G_Clave = "'<procedure-key>'";

    // En Expre Regul
    string[] G_Col = new string[10];

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Carga Body -------------------------------
            K0_body("quarimex$2013..dt_a$_a$f$scr002 't$$'" + "," + G_Clave);
            // DataBind follows K0_body, so bindings see the loaded LX_body. On postbacks nothing
            // is loaded and LX_body stays "".
            this.DataBind();
        }
    }

    protected void imbinicio_Click(object sender, ImageClickEventArgs e)
    {
        Response.Redirect("quarimex_tra_inifrm.aspx");
    }

    protected void K0_body(string instruccionSQL)
    {
        SqlCommand procALMACEN = new SqlCommand(instruccionSQL, G_ConectaBD);
        G_ConectaBD.Open();
                
        SqlDataReader rs;

        try
        {
            rs = procALMACEN.ExecuteReader();
            while (rs.Read())
            {
                G_Columnas = string.Format("{0}", rs[0]);
                // Each row overwrites LX_body, so after the loop it holds the first piece of the
                // last row. For example, "abcçdef" leaves "abc".
                G_Col = G_Columnas.Split('ç'); LX_body = G_Col[0];
            }
        }
        catch (SqlException)
        {
            // A SQL error leaves LX_body unchanged and shows a message in lblsistem. The finally
            // block still closes the connection.
            lblsistem.Text = "Error: en la lectura";
        }
        finally
        {
            G_ConectaBD.Close();
        }
    }
}
