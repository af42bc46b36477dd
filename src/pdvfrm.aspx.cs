using System;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data;

public partial class _quarimex_tra_pdvfrm : System.Web.UI.Page
{
    //Control de conexion a la base de datos
    SqlConnection G_ConectaBD = new SqlConnection(ConfigurationManager.AppSettings["G_DatosBD"]);
    /// <summary>
    /// This quoted literal is concatenated after the numbered parameters, so it is always the last
    /// positional argument of each procedure call on this page.
    /// </summary>
    String G_Clave = "'CLAVE_PLACEHOLDER'";

    String G_Renglones, G_Columnas;

    DataSet L_dataset = new DataSet();
    String[] G_Ren = new String[10];
    String[] G_Col = new String[20];
    String G_String;

    String       LX_nusr, LX_nmod, LX_ntra, LX_ntop, LX_nope, LX_archi;
    String       L_codigo, LX_rsty, G_err = "";
    public String LX_body = "";


    /// <summary>
    /// Each section is filled into its own named table of L_dataset and rendered right away, so the
    /// order of these calls is the order in which markup reaches each placeholder.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {

        //Guarda en variable
        LX_nusr = String.Format("{0}", Session["SG_nusr"]);
        LX_nmod = String.Format("{0}", Session["SG_nmod"]);
        LX_ntra = String.Format("{0}", Session["SG_ntra"]);
        LX_ntop = String.Format("{0}", Session["SG_ntop"]);
        LX_nope = String.Format("{0}", Session["SG_nope"]);
        LX_archi = String.Format("{0}", Session["SG_archi"]);

        //Titulo del formulario

        Z0_CreaTab("TabTit", "quarimex$2013..dt_t$_t$pdvpd1 @p0,@p1,@p2,@p3," + G_Clave, LX_nusr, LX_nmod, LX_ntra, LX_nope);
        // Values bind by position, so LX_nusr becomes @p0, LX_nmod @p1, LX_ntra @p2 and LX_nope
        // @p3.
        W1_generaTit("TabTit");



        //Genera el encabezado del formulario desde los datos de la base de datos
        //LX_nusr, LX_nmod, LX_ntra, LX_nope
        Z0_CreaTab("TabEnc", "quarimex$2013..dt_t$_t$pdvenc @p0,@p1,@p2," + G_Clave, LX_nmod, LX_ntra, LX_nope);
        // The header receives only three values, LX_nmod, LX_ntra and LX_nope, as @p0 to @p2.
        // Z2_generaCue appends its rows to the same pholista and writes the closing table tag, so
        // it must run after this call.
        Z1_generaEnc("TabEnc");



        //Genera la seccion de cuerpo con los datos del archivo de destino que viene de la base de datos
        //LX_nusr, LX_nmod, LX_ntra, LX_nope, LX_archi
        Z0_CreaTab("TabCue", "quarimex$2013..dt_t$_t$pdvcue @p0,@p1,@p2,@p3," + G_Clave, LX_nmod, LX_ntra, LX_nope, LX_archi);
        Z2_generaCue("TabCue");


        //Genera la seccion de resumen con los datos del archivo de destino que viene de la base de datos
        //LX_nusr, LX_nmod, LX_ntra, LX_nope, LX_archi
        Z0_CreaTab("TabSum", "quarimex$2013..dt_t$_t$pdvsum @p0,@p1,@p2,@p3," + G_Clave, LX_nmod, LX_ntra, LX_nope, LX_archi);
        W3_generaSum("TabSum");



        //Genera la seccion de letras con los datos del archivo de destino que viene de la base de datos
        //LX_nusr, LX_nmod, LX_ntra, LX_nope, LX_archi
        Z0_CreaTab("TabLet", "quarimex$2013..dt_t$_t$pdvlet @p0,@p1,@p2,@p3," + G_Clave, LX_nmod, LX_ntra, LX_nope, LX_archi);
        W4_generaLet("TabLet");


        //Pie del formulario
        Z0_CreaTab("TabPie", "quarimex$2013..dt_t$_t$pdvpd3 @p0,@p1,@p2," + G_Clave, LX_nmod, LX_ntra, LX_nope);
        W5_generaPie("TabPie");




        //Carga un texto sin formato
        if (!Page.IsPostBack)
        {
            // The body text is fetched only on the first request and kept in ViewState, so
            // postbacks do not call the procedure again.
            X2_Exec("quarimex$2013..dt_t$_t$f$body001 @p0," + G_Clave, LX_nope);
            ViewState["SG_tbody"] = G_String;
            LX_body = G_String;
        }else
        {
            // String.Format turns a missing ViewState entry into an empty string.
            LX_body = String.Format("{0}", ViewState["SG_tbody"]);
        }

        // DataBind evaluates the page's binding expressions, which is how the public LX_body
        // reaches the markup. It runs after LX_body is set on both paths.
        DataBind();


    } //cierre del procedimiento: Page_Load

    //------->Carga en el Placeholder el controlador y su texto dummy
    protected void X0_LinHtml(string Linea, PlaceHolder pho)
    {
        // The text is added as a Literal exactly as given, so callers must open and close their
        // tags in order across successive calls.
        Literal Bh = new Literal();
        Bh.Text = Linea;
        pho.Controls.Add(Bh);
    } //Carga en el Placeholder el controlador y su texto dummy




    //------->Crea tablas de datos
    protected void Z0_CreaTab(String e_nomtab, String instruccionSQL, params object[] valores)
    {
        
        // Each value binds to @p0, @p1 and so on, in argument order. The SQL text must name
        // exactly those placeholders.
        SqlCommand cmd = new SqlCommand(instruccionSQL, G_ConectaBD    );
        for (int i = 0; i < valores.Length; i++)
        {
            cmd.Parameters.AddWithValue("@p" + i, valores[i]);
        }
       
        // Creacion del adaptador de datos para ejecutar el SELECT
        SqlDataAdapter adaptadorDatos = new SqlDataAdapter(cmd);

        //Gatillo de apertura de datos

        try
        {
            G_ConectaBD.Open();
            //Llena el dataset enviandolo al alias dado e_nomtab
             adaptadorDatos.Fill(L_dataset, e_nomtab);

            //Detiene la conexión a la base de datos
             G_ConectaBD.Close();


        }
        finally
        {
            // Cierre conexion a la base de datos
            G_ConectaBD.Close();
        } 

    } //Z0_CreaTab - Crea tabla de datos





    //------->Genera el titulo del formulario desde los datos de la base de datos
    //------->LX_nusr, LX_nmod, LX_ntra, LX_nope
    protected void W1_generaTit(String e_nomtab)
    {
        X0_LinHtml("<table id='t_t' style='font-size:Small;' align='Center'> \n", photit);
        // Column 1 is the cell text, and column 2 is inserted into the td tag as raw attribute
        // markup. Column 0 is not shown. With no rows, the table is empty.
        foreach (DataRow Registro in L_dataset.Tables[e_nomtab].Rows)
        {
            //Prepara Variables
            L_codigo      = String.Format("{0}", Registro[1]);
            LX_rsty       = String.Format("{0}", Registro[2]);

            //Imprime una tabla de datos que se muestra como despliegue de un registro

            X0_LinHtml("<tr><td align='middle' " + LX_rsty + ">" + L_codigo + "</td></tr> \n", photit);

        }
        X0_LinHtml("</table> \n", photit);

    } //W1_generaTit - Genera el titulo del formulario desde los datos de la base de datos








    //------->Genera el encabezado del formulario desde los datos de la base de datos
    //------->LX_nusr, LX_nmod, LX_ntra, LX_nope
    protected void Z1_generaEnc(String e_nomtab)
    {
        X0_LinHtml("<table id='t_e' style='font-size:Small;'> \n", pholista);

        X0_LinHtml("<tr> \n", pholista);
        // Every row becomes one underlined cell in a single header row. Column 1 is the text, and
        // column 2 holds raw attributes.
        foreach (DataRow Registro in L_dataset.Tables[e_nomtab].Rows)
        {
            //Prepara Variables
            L_codigo      = String.Format("{0}", Registro[1]);
            LX_rsty       = String.Format("{0}", Registro[2]);

            //Imprime una tabla de datos que se muestra como despliegue de un registro

            X0_LinHtml("<td align='middle' " + LX_rsty + "><u>" + L_codigo + "</u></td> \n", pholista);

        }

        X0_LinHtml("</tr> \n", pholista);

        X0_LinHtml("</<table> \n", pholista);

    } //Z1_generaEnc - Genera el encabezado del formulario desde los datos de la base de datos







    //------->Genera el cuerpo del formulario desde los datos de la base de datos
    //------->LX_nusr, LX_nmod, LX_ntra, LX_nope, LX_archi
    protected void Z2_generaCue(String e_nomtab)
    {
        //Imprime una tabla de datos que se muestra como despliegue de un registro

        foreach (DataRow Registro in L_dataset.Tables[e_nomtab].Rows)
        {

            X0_LinHtml("<tr> \n", pholista);

            // Every column of the row, column 0 included, becomes one cell, so the column count of
            // the procedure's result sets the table width.
            for (int i = 0; i <= Registro.ItemArray.Length - 1; i++)
            {
                //Prepara Variables
                L_codigo      = String.Format("{0}", Registro[i]);

                X0_LinHtml("<td " + L_codigo + "</td> \n", pholista);

            }

            X0_LinHtml("</tr> \n", pholista);

        }

        X0_LinHtml("</table> \n", pholista);


    } //Z2_generaCue - Genera el cuerpo del formulario desde los datos de la base de datos






    //------->Genera el resumen del formulario desde los datos de la base de datos
    //------->LX_nusr, LX_nmod, LX_ntra, LX_nope
    protected void W3_generaSum(String e_nomtab)
    {
        X0_LinHtml("<table id='t_s' style='font-size:Small;'> \n", phosum);
          // Here column 2 is shown as a second visible cell rather than used as attributes.
          foreach (DataRow Registro in L_dataset.Tables[e_nomtab].Rows)
          {
            //Prepara Variables
            L_codigo      = String.Format("{0}", Registro[1]);
            LX_rsty       = String.Format("{0}", Registro[2]);

            //Imprime una tabla de datos que se muestra como despliegue de un registro

            X0_LinHtml("<tr><td>" + L_codigo + "</td><td>" + LX_rsty + "</td></tr> \n", phosum);

          }
        X0_LinHtml("</table> \n", phosum);

    } //W3_generaSum - Genera el resumen del formulario desde los datos de la base de datos








    //------->Genera el pie de letras del formulario desde los datos de la base de datos
    //------->LX_nusr, LX_nmod, LX_ntra, LX_nope
    protected void W4_generaLet(String e_nomtab)
    {
        X0_LinHtml("<table id='t_l' style='font-size:Small;' align='Center'> \n", pholet);
          // Only column 1 is written to the cell.
          foreach (DataRow Registro in L_dataset.Tables[e_nomtab].Rows)
          {
            //Prepara Variables
            L_codigo      = String.Format("{0}", Registro[0]);
            LX_rsty       = String.Format("{0}", Registro[1]);


            X0_LinHtml("<tr><td>" + LX_rsty + "</td></tr> \n", pholet);

          }
        X0_LinHtml("</table> \n", pholet);


    } //W4_generaLet - Genera el pie de letras del formulario desde los datos de la base de datos






    //------->Genera el pie de pagina del formulario desde los datos de la base de datos
    //------->LX_nusr, LX_nmod, LX_ntra, LX_nope
    protected void W5_generaPie(String e_nomtab)
    {
        X0_LinHtml("<table id='t_t' style='font-size:Small;' align='Center'> \n", phopie);
          // This uses the same layout as the title: column 1 is the text, and column 2 is raw
          // attributes on the td.
          foreach (DataRow Registro in L_dataset.Tables[e_nomtab].Rows)
          {
            //Prepara Variables
            L_codigo      = String.Format("{0}", Registro[1]);
            LX_rsty       = String.Format("{0}", Registro[2]);

            //Imprime una tabla de datos que se muestra como despliegue de un registro

            X0_LinHtml("<tr><td align='middle' " + LX_rsty + ">" + L_codigo + "</td></tr> \n", phopie);

          }
        X0_LinHtml("</table> \n", phopie);

    } //W5_generaPie - Genera el pie de pagina del formulario desde los datos de la base de datos








    //------->Ejecuta instruccion SQL
    //------->LX_nusr, LX_nmod, LX_ntra, LX_nope
    protected void X2_Exec(String instruccionSQL, params object[] valores)
    {
        


        //Gatillo de apertura de datos

        G_ConectaBD.Open(); //Abrir BD
        // The connection is opened before the try, so a failing Open never reaches the finally
        // block.
        SqlCommand cmd = new SqlCommand(instruccionSQL, G_ConectaBD);
        for (int i = 0; i < valores.Length; i++)
        {
            cmd.Parameters.AddWithValue("@p" + i, valores[i]);
        }
        try
        {
            SqlDataReader reader = cmd.ExecuteReader();
            try
            {
                while (reader.Read())
                {
                    //Prepara Variables
                    G_Columnas = String.Format("{0}ç", reader[0]);
                    G_Col = G_Columnas.Split('ç');
                    // Each row overwrites G_String, so only the last row's value survives. With no
                    // rows, G_String keeps whatever it held before.
                    G_String         = G_Col[0];                //reader[0]
                }
            }
            catch (SqlException e1)
            {
                // The error text is kept in G_err before rethrowing, and the finally block still
                // closes the connection.
                G_err = String.Format("{0}", e1);
                throw;
            }

        }
        finally
        {
            // Cierre conexion a la base de datos
            G_ConectaBD.Close();
        } 

    } //X2_Exec - Ejecuta instruccion SQL







}
