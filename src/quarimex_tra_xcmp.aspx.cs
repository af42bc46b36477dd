using System;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Data.SqlClient;

public partial class _quarimex_tra_xcmp : System.Web.UI.Page
{
    System.Data.SqlClient.SqlConnection G_ConectaBD = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationManager.AppSettings["G_DatosBD"]);

    string G_String;
    string G_Clave = "'CLAVE_PLACEHOLDER'";

    string LX_nusr;
    string LX_nmod;
    string LX_ntra;
    string LX_ntop;
    string LX_nope1;
    string LX_nope2;
    string LX_archi1;
    string LX_archi2;

    protected void Page_Load(object sender, EventArgs e)
    {
        LX_nusr = String.Format("{0}", Session["SG_nusr"]);
        LX_nmod = String.Format("{0}", Session["SG_nmod"]);
        LX_ntra = String.Format("{0}", Session["SG_ntra"]);
        LX_ntop = String.Format("{0}", Session["SG_ntop"]);
        LX_nope1 = String.Format("{0}", Session["SG_nope"]);
        LX_nope2 = String.Format("{0}", Request.QueryString["e_nope"]);

        // Archivo 1 de la operacion de la sesion, con sus datos copiados; archivo 2 de la operacion que
        // llega en e_nope, vacio para que el usuario lo capture.
        A0_Exec("EXEC quarimex$2013..dt_t$$_$linmovcre 1,@p0,@p1,@p2,@p3,@p4", LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope1);
        LX_archi1 = G_String;
        A0_Exec("EXEC quarimex$2013..dt_t$_t$cpycns @p0,@p1,@p2,@p3,@p4," + G_Clave, LX_nmod, LX_ntra, LX_nope1, LX_nusr, LX_archi1);
        A0_Exec("EXEC quarimex$2013..dt_t$$_$linmovcre 1,@p0,@p1,@p2,@p3,@p4", LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope2);
        LX_archi2 = G_String;

        Session["SG_nope1"] = LX_nope1;
        Session["SG_archi1"] = LX_archi1;
        Session["SG_nope2"] = LX_nope2;
        Session["SG_archi2"] = LX_archi2;
        Session["SG_archi"] = LX_archi2;

        Response.Redirect("quarimex_tra_cmpfrm2.aspx");
    }

    protected void A0_Exec(string instruccionSQL, params object[] L_param)
    {
        System.Data.SqlClient.SqlCommand bdatos = new System.Data.SqlClient.SqlCommand(instruccionSQL, G_ConectaBD);
        for (int i = 0; i < L_param.Length; i++) { bdatos.Parameters.AddWithValue("@p" + i, L_param[i] ?? ""); }

        G_ConectaBD.Open();
        try
        {
            System.Data.SqlClient.SqlDataReader L_data = bdatos.ExecuteReader();
            while (L_data.Read())
            {
                G_String = String.Format("{0}", L_data[0]);
            }
        }
        finally
        {
            G_ConectaBD.Close();
        }
    }
}
