/*
 * Runs a fixed sequence of database commands when the page loads, then redirects to another page
 * without rendering anything. It reads request and user values from session, gets a value from the
 * first command, stores it in session, and passes it to the later commands. A0_Exec and A1_Exec2
 * share one connection field and leave their results in page fields (G_String, LX_sta1 to
 * LX_sta3), which Page_Load reads straight after each call. Because of that, the order of the
 * calls matters.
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

public partial class _quarimex_tra_tlent : System.Web.UI.Page
{
	            
    //XA Datos Conexion
    SqlConnection G_ConectaBD = new SqlConnection(ConfigurationManager.AppSettings["G_DatosBD"]);
    /// <summary>
    /// First column of the last row read by the most recent A0_Exec call; if a query returns no
    /// rows, it keeps its earlier value.
    /// </summary>
    string G_String;
    /// <summary>
    /// Appended as literal text to several command strings, after the numbered parameters.
    /// </summary>
    string G_Clave = "'_#*D//I//O//S*#_'";

    string G_Columnas;
    /// <summary>
    /// Replaced by the Split result in A1_Exec2, so the size of this initial array has no effect.
    /// </summary>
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

        //XD Lectura de parametros
        RQ_xurl = string.Format("{0}", Session["RQ_xurl"]);
        // A missing session value formats as an empty string, so it defaults to "0".
        if (RQ_xurl.Length == 0) { RQ_xurl = "0"; }

        RQ_ao = string.Format("{0}", Session["RQ_ao"]);
        if (RQ_ao.Length == 0) { RQ_ao = "0"; }

        RQ_id = string.Format("{0}", Session["RQ_id"]);
        // Both an empty value and "0" become "1".
        if (RQ_id.Length == 0 || RQ_id.Equals("0")) { RQ_id = "1"; }

        //XD Lectura de variables
        LX_nusr = string.Format("{0}", Session["SG_nusr"]);
        LX_nmod = string.Format("{0}", Session["SG_nmod"]);
        LX_ntra = string.Format("{0}", Session["SG_ntra"]);
        LX_ntop = string.Format("{0}", Session["SG_ntop"]);
        LX_nope = string.Format("{0}", Session["SG_nope"]);

        //XD Generamos un archi
        A0_Exec("quarimex$2013..dt_t$$_$linmovcre 1,@p0,@p1,@p2,@p3,@p4",
                LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope);

        // Taken from the A0_Exec call just above, so this must follow that call.
        LX_archi = G_String;
        Session["SG_archi"] = LX_archi;



        //XD Inicializamos variables
        A1_Exec2("quarimex$2013..dt_t$$_$sta @p0,@p1,@p2", LX_nmod, LX_ntra, LX_nope + '|' + LX_archi);
        // Set by the A1_Exec2 call above; if it returned no rows, these are still null and null is
        // stored.
        Session["SG_sta1"] = LX_sta1;
        Session["SG_sta2"] = LX_sta2;
        Session["SG_sta3"] = LX_sta3;

        //M A //// Grabamos al iniciar //////////////////////////////////////////////////////////////////////////////
        A0_Exec("quarimex$2013..dt_t$_t$rqs @p0,@p1,@p2,@p3,@p4,@p5,@p6," + G_Clave,
                LX_nmod, LX_ntra, LX_nope + "|" + LX_archi,
                LX_nusr, RQ_ao, RQ_id, RQ_xurl);

        A0_Exec("quarimex$2013..dt_t$_t$cpycns @p0,@p1,@p2,@p3,@p4," + G_Clave, LX_nmod, LX_ntra, LX_nope, LX_nusr, LX_archi);

        Session["SG_segi"] = "N";
        Session["SG_debuger"] = "0";

        
	    //XD Mostramos historico de procesos
	    A0_Exec("quarimex$2013..dt_ta$_t$uproc_ant @p0,@p1,@p2,@p3,@p4," + G_Clave, LX_nusr, LX_nmod, LX_ntra, LX_nope, LX_archi);

		A0_Exec("quarimex$2013..dt_ta$_t$cpybuu @p0,@p1," + G_Clave, LX_nope, LX_nusr);
    
	    //XD Mostramos funcionalidad en el presente
	    A0_Exec("quarimex$2013..dt_ta$_t$uproc_des @p0,@p1,@p2,@p3,@p4," + G_Clave, LX_nusr, LX_nmod, LX_ntra, LX_nope, LX_archi);

        
        // Ends the response here, so nothing rendered by this page reaches the client.
        Response.Redirect("quarimex_tra_txflifrm.aspx");

    }

    protected void A0_Exec(string instruccionSQL, params string[] valores)
    {
        System.Data.SqlClient.SqlCommand A_miComando = new System.Data.SqlClient.SqlCommand(instruccionSQL, G_ConectaBD);
        for (int i = 0; i < valores.Length; i++)
        {
            A_miComando.Parameters.AddWithValue("@p" + i, valores[i] ?? "");
        }

        //Abrir la base de datos e iniciar la query
        G_ConectaBD.Open();

        try
        {
            System.Data.SqlClient.SqlDataReader A_miLectura = A_miComando.ExecuteReader();
            //Proceso que hace mientras lee
            while (A_miLectura.Read())
            {
                // Each row overwrites the last; with three rows, only the third row's first column
                // remains.
                G_String = string.Format("{0}", A_miLectura[0]);
            }
        }
        finally
        {
            //Cerrar acción
            G_ConectaBD.Close();
        }

    }

    /// <summary>
    /// Binds parameters in the same way as A0_Exec but reads the first three columns of each row,
    /// so the last row wins.
    /// </summary>
    protected void A1_Exec2(string instruccionSQL, params string[] valores)
    {
        System.Data.SqlClient.SqlCommand A_miComando = new System.Data.SqlClient.SqlCommand(instruccionSQL, G_ConectaBD);
        for (int i = 0; i < valores.Length; i++)
        {
            A_miComando.Parameters.AddWithValue("@p" + i, valores[i] ?? "");
        }

        //Abrir la base de datos e iniciar la query
        G_ConectaBD.Open();

        try
        {
            System.Data.SqlClient.SqlDataReader A_miLectura = A_miComando.ExecuteReader();
            //Proceso que hace mientras lee
            while (A_miLectura.Read())
            {
                // The columns are joined with 'ç' and split again. If a value contains 'ç', the
                // later values shift: columns "aç b","c","d" split to ["a"," b","c","d"], so
                // LX_sta2 becomes " b".
                G_Columnas = string.Format("{0}ç{1}ç{2}", A_miLectura[0], A_miLectura[1], A_miLectura[2]);

                G_Col = G_Columnas.Split('ç');
             
                LX_sta1 = G_Col[0];
                LX_sta2 = G_Col[1];
                LX_sta3 = G_Col[2];
            }
        }
        finally
        {
            //Cerrar acción
            G_ConectaBD.Close();
        }

    }
}
