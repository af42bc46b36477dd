using System;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class _quarimex_tra_xelim : System.Web.UI.Page
{
    //Control de conexion a la base de datos
    SqlConnection G_ConectaBD = new SqlConnection(ConfigurationManager.AppSettings["G_DatosBD"]);
    String G_Clave = "'CLAVE_PLACEHOLDER'";

    String[] G_Col = new String[10];
    String G_String;
    String G_Columnas;

    String       LX_archi, LX_sql, LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope;
    String       LX_sta1, LX_sta2, LX_sta3, LX_xreg, LX_id;

    protected void Page_Load(object sender, EventArgs e){

        //Guarda en variable
        LX_nusr = String.Format("{0}", Session["SG_nusr"]);
        LX_nmod = String.Format("{0}", Session["SG_nmod"]);
        LX_ntra = String.Format("{0}", Session["SG_ntra"]);
        LX_ntop = String.Format("{0}", Session["SG_ntop"]);
        LX_nope = String.Format("{0}", Session["SG_nope"]);
        // LX_archi is never sent alone. Both calls below pass it joined to LX_nope as "nope|archi"
        // in a single parameter.
        LX_archi = String.Format("{0}", Session["SG_archi"]);
        LX_id = String.Format("{0}", Session["SG_id"]);

        //Elimina archivo del servidor
        //LX_nusr, LX_id, LX_nmod, LX_ntra, LX_ntop, LX_nope, LX_archi
        A0_Exec("quarimex$2013..dt_t$_t$e @p0,@p1,@p2,@p3,@p4,@p5," + G_Clave, LX_id, LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope + "|" + LX_archi);

        //Elimina datos del archivo de destino
        //LX_nmod, LX_ntra, LX_nope, LX_archi
        A0_Exec("quarimex$2013..dt_t$_t$dddp @p0,@p1,@p2,@p3," + G_Clave, LX_nmod, LX_ntra, LX_nope + "|" + LX_archi, LX_nusr);
        // Only the second procedure's message reaches the session, because each call overwrites
        // G_String. If that procedure returns no rows, the first call's value remains.
        Session["SG_mens"] = G_String;

    } //Cierre del procedimiento: Page_Load








    //------->Ejecuta instruccion SQL
    //------->LX_nusr, LX_nmod, LX_ntra, LX_nope
    protected void A0_Exec(String instruccionSQL, params object[] valores)
    {
        //Gatillo de apertura de datos

        G_ConectaBD.Open(); //Abrir BD
        // Values bind by position to @p0, @p1 and so on. The second call puts LX_nusr last, as
        // @p3, while the first passes it second.
        SqlCommand cmd = new SqlCommand(instruccionSQL, G_ConectaBD);
        for (int i = 0; i < valores.Length; i++)
        {
            cmd.Parameters.AddWithValue("@p" + i, valores[i]);
        }
        try
        {
          SqlDataReader reader = cmd.ExecuteReader();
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


    //------->Ejecuta instruccion SQL, tabla de datos de 1 o mas registros, se prepara para puntero variable matricial
    //------->LX_nusr, LX_nmod, LX_ntra, LX_nope,  G_tcolumn
    protected void A1_Exec2(String instruccionSQL)
    {
        //Gatillo de apertura de datos

        G_ConectaBD.Open(); //Abrir BD
        SqlCommand cmd = new SqlCommand(instruccionSQL, G_ConectaBD);
        try
        {
          SqlDataReader reader = cmd.ExecuteReader();
          while (reader.Read())
          {

          //Prepara Variables
          G_Columnas    = String.Format("{0}ç{1}ç{2}", reader[0], reader[1], reader[2]);         //reader[0]
          // Each row must have at least three columns. A value containing 'ç' shifts the split,
          // and only the last row's three values are kept.
          G_Col         = G_Columnas.Split('ç');
          LX_sta1       = G_Col[0];
          LX_sta2       = G_Col[1];
          LX_sta3       = G_Col[2];


          }

        }
        finally
        {
            // Cierre conexion a la base de datos
            G_ConectaBD.Close();
        } 

    } //A1_Exec2 - Ejecuta instruccion SQL, tabla de datos de 1 o mas registros, se prepara para puntero variable matricial









}
