/*
 * Builds a navigation page for the user whose number is in session. Page_Init fills the men_rec
 * menu from two stored procedure calls. The first non-postback Page_Load loads nine-column rows
 * into the TABTREE table and turns them into a three-level tre_menu tree, where only level-3 nodes
 * carry a usable value: the nine row fields joined with '|'. Selecting such a node copies some of
 * those fields into session and registers a startup script that opens one of seven popup pages,
 * chosen by the seventh field. The logout link runs a procedure for the user, clears the session
 * and redirects. All database helpers share one connection field, which each opens and closes
 * itself, so one helper cannot be called while another holds it open.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class _quarimex_tra_tiptree : System.Web.UI.Page
{
    string G_Clave = @"'CLAVE_PLACEHOLDER'";
    SqlConnection G_ConectaBD = new SqlConnection(ConfigurationManager.AppSettings["G_DatosBD"]);
    DataSet L_dataset = new DataSet();
    string G_String;
    string G_Columnas;
    string[] G_Col = new string[20];

    string[] G_Ren = new string[20]; string G_Renglones; int G_ind, G_ind2;
    /// <summary>
    /// Roots are stored from index 1, because the counter is incremented before use, so index 0
    /// stays empty; the array doubles when full.
    /// </summary>
    TreeNode[] L_nodoraiz = new TreeNode[50]; //Nodos T1
    /// <summary>
    /// Level-2 nodes are indexed the same way, and each level-3 row attaches to the last node
    /// stored here.
    /// </summary>
    TreeNode[] L_nodoniv2 = new TreeNode[200];

    string G_Redirect = "";

    string LA_frame = "";
    public string LX_frame = "";
    public string LX_body = "";

    string LX_cusr = "";
    string LX_cses = "";

    string L_nusr = "";
    string L_cusr = "";
    string L_cses = "";

    string L_nmod = "";
    string L_ntra = "";
    string L_nope = "";
    string L_ntop = "";
    string L_nomt = "";
    string L_nomo = "";

    string[] G_Parte = new string[10]; string G_Cadena;
    string L_javascript = "";

    protected void Page_Init(object sender, EventArgs e)
    {
        // Session values are read on every request, postbacks included, because both A0_InicioREC
        // and the logout handler pass L_nusr to the database.
        A00_VariablesEntrada();
        if(!IsPostBack)
        {
            // The menu is only built on the first request.
            A0_InicioREC();
        }        
    }

    protected void A00_VariablesEntrada()
    {
        // string.Format with "{0}" turns a missing session entry into an empty string rather than
        // null.
        L_cusr = string.Format("{0}", Session["SG_cusr"]);
        L_nusr = string.Format("{0}", Session["SG_nusr"]);
    }

    protected void A0_InicioREC()
    {
        // X0_exec leaves the first column of the last row in G_String, which becomes the top
        // item's text; with no rows G_String stays null and the text is only the leading spacing.
        X0_exec("quarimex$2013..dt_a$_z$zzsrec_base c$$");
        MenuItem recItem1 = new MenuItem();

        recItem1.Text = "&nbsp; &nbsp; " + G_String;
        recItem1.Value = "";
        // Adds one child per returned row under the top item, with the user number bound as @p0.
        A01_LeeREC(recItem1, "quarimex$2013..dt_a$_z$zzsrec_no 'c$$',@p0", L_nusr);
        men_rec.Items.Add(recItem1);
    }

    protected void A01_LeeREC(MenuItem e_MenItem1, string instruccionSQL, params string[] e_valores)
    {
        string e_val = "";        
        SqlCommand comando = new SqlCommand(instruccionSQL, G_ConectaBD);
        // Each value becomes @p0, @p1, … in order, matching the placeholders written in the SQL
        // text.
        for (int i = 0; i < e_valores.Length; i++) { comando.Parameters.AddWithValue("@p" + i, e_valores[i]); }
        G_ConectaBD.Open();
        try
        {
            SqlDataReader registro = comando.ExecuteReader();
            while (registro.Read())
            {
                // The four columns are joined with 'ç' and split back into strings; a column
                // containing 'ç' would yield extra pieces and shift the indices used below.
                G_Columnas = string.Format("{0}ç{1}ç{2}ç{3}", registro[0], registro[1], registro[2], registro[3]);
                G_Col = G_Columnas.Split('ç');
                // The value is the third and fourth columns joined by ':', e.g. "A" and "7" give
                // "A:7"; the second column is the shown text.
                e_val = G_Col[2] + ":" + G_Col[3];

                X0_MenuItem2(e_MenItem1, "&nbsp; &nbsp; " + G_Col[1], e_val);
            }
        }
        catch (SqlException)
        {
            // Only errors raised while executing or reading land here, and the message goes to
            // lbltem.
            lbltem.Text = "Error: en el reconocedor";
        }
        finally { G_ConectaBD.Close(); }
    }

    protected void men_rec_MenuItemClick(object sender, MenuEventArgs e)
    {
        // Shows the clicked item's value, the "x:y" string built in A01_LeeREC.
        lbltem.Text = men_rec.SelectedValue;
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        lnk_salida.Text = "<img src='../$di/$def/$bot/Boton-Salida.png'  border='0' onmouseover=\" src='../$di/$def/$bot/Boton-Salida-over.png' \" onmouseout= \" src='../$di/$def/$bot/Boton-Salida.png' \" />";

        if (!IsPostBack)
        {
            LA_frame = "quarimex_tra_apltree.aspx";
            LX_frame = "quarimex_tra_apltree.aspx";

            // Stores the user's rows in the TABTREE table of L_dataset, which A2_LeeMenu reads
            // next, so these two calls must stay in this order.
            A1_CreaTablas("TABTREE", "quarimex$2013..dt_a$_z$zzseltree @p0", L_nusr);
            A2_LeeMenu();

            lbluser.Text = string.Format("{0}", Session["SG_user"]);
            lbluser.ToolTip = string.Format("{0}", Session["SG_nomu"]);

            // DataBind runs after LX_frame and the labels are set, so binding expressions
            // evaluated now see those values.
            this.DataBind();
        }
    }

    protected void ddlRecon_SelectedIndexChanged(object sender, EventArgs e)
    {
    }

    protected void X0_MenuItem2(MenuItem e_MenuItem, string e_nomb, string e_val)
    {
        MenuItem mnuitem2 = new MenuItem();
        mnuitem2.Text = e_nomb;
        mnuitem2.Value = e_val;
        e_MenuItem.ChildItems.Add(mnuitem2);
    }

    /// <summary>
    /// Fills table e_nomtab of L_dataset with the command's result; the connection is closed in
    /// finally even when Fill throws.
    /// </summary>
    protected void A1_CreaTablas(string e_nomtab, string instruccionSQL, params string[] e_valores)
    {
        SqlCommand comando = new SqlCommand(instruccionSQL, G_ConectaBD);
        for (int i = 0; i < e_valores.Length; i++) { comando.Parameters.AddWithValue("@p" + i, e_valores[i]); }
        SqlDataAdapter tabla = new SqlDataAdapter(comando);
        try { G_ConectaBD.Open(); tabla.Fill(L_dataset, e_nomtab); G_ConectaBD.Close(); }
        finally { G_ConectaBD.Close(); }
    }

    protected void A2_LeeMenu()
    {
        string e_val="";
        // Both counters restart at zero, so the first root and the first level-2 node go to index
        // 1.
        G_ind = 0; G_ind2 = 0;
        foreach (DataRow registro in L_dataset.Tables["TABTREE"].Rows)
        {
            // Expects at least nine columns; joining with 'ç' and splitting back turns every field
            // into a string.
            G_Renglones = string.Format("{0}ç{1}ç{2}ç{3}ç{4}ç{5}ç{6}ç{7}ç{8}", registro[0], registro[1], registro[2], registro[3],
            registro[4], registro[5], registro[6], registro[7], registro[8]);
            G_Ren = G_Renglones.Split('ç');

            // Only level-3 rows get the full nine-field value: a row 7,3,Alta,M1,T2,O3,2,x,Doc
            // gives "7|3|Alta|M1|T2|O3|2|x|Doc". Other levels get the fixed marker that the
            // selection handler ignores.
            if (G_Ren[1].Equals("3")) //TIPO NODO HIJO
                e_val = G_Ren[0] + "|" + G_Ren[1] + "|" + G_Ren[2] + "|" + G_Ren[3] + "|" + G_Ren[4] + "|" + G_Ren[5] + "|" + G_Ren[6] + "|" + G_Ren[7] + "|" + G_Ren[8];
            else e_val = "K#ZQWU#K";

            // The second column is the level. Rows must list each parent before its children,
            // since a level-2 row joins the last root added and a level-3 row joins the last
            // level-2 node.
            switch (G_Ren[1])
            {
                case "1":
                    G_ind++;
                    // When the counter reaches the length, e.g. at the 50th root, the array grows
                    // to 100 before storing at index 50.
                    if (G_ind == L_nodoraiz.Length) { Array.Resize(ref L_nodoraiz, G_ind * 2); }
                    L_nodoraiz[G_ind] = new TreeNode(G_Ren[2], e_val, "");
                    tre_menu.Nodes.Add(L_nodoraiz[G_ind]);
                    break;
                case "2":
                    G_ind2++;
                    if (G_ind2 == L_nodoniv2.Length) { Array.Resize(ref L_nodoniv2, G_ind2 * 2); }
                    L_nodoniv2[G_ind2] = new TreeNode(G_Ren[2], e_val, "");
                    L_nodoraiz[G_ind].ChildNodes.Add(L_nodoniv2[G_ind2]);                    
                    break;
                case "3":
                    W3_ArbolNodoHijo(L_nodoniv2[G_ind2], G_Ren[2], e_val);
                    break;
                default:
                    // A level other than 1, 2 or 3 adds no node and writes "Error" to lbluser.
                    lbluser.Text = "Error";
                    break;
            }
        }
    }

    protected void W3_ArbolNodoHijo (TreeNode e_nodo, string e_nomb, string e_val)
    {
        TreeNode nodohijo = new TreeNode();
        nodohijo.Text = e_nomb;
        nodohijo.Value = e_val;
        e_nodo.ChildNodes.Add(nodohijo);
    }

    //___aqui iniciar secuencia de ejecucion programa
    protected void tre_menu_SelectedNodeChanged(object sender, EventArgs e)
    {
        G_Cadena = tre_menu.SelectedValue;
        // Root and level-2 nodes carry the marker value, so selecting them does nothing.
        if (G_Cadena.Equals("K#ZQWU#K")) { return; }

        G_Parte = G_Cadena.Split('|');

        // Session must be written before the script runs, because the opened page is a new request
        // that reads these values.
        B1_VariablesEnviar();
        // The seventh field picks the page; with the earlier example, "2" opens
        // quarimex_tra_xpdv.aspx?e_nope=O3. Values outside 0–6 open nothing. Every case uses the
        // same script key, and only one case runs per postback.
        switch (G_Parte[6])
        {
            case "0":
                // Each case uses its own window name, so choosing the same kind again loads into
                // that named browser window rather than a new one.
                L_javascript = " repwindow=window.open('quarimex_tra_lent_ent.aspx','Transaccion-M0','fullscreen=yes,scrollbars=yes');";
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "MiScript", L_javascript, true);
                break;
            case "1":
                L_javascript = " repwindow=window.open('quarimex_tra_xent_ent.aspx','Transaccion-M1','fullscreen=yes,scrollbars=yes');";
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "MiScript", L_javascript, true);
                break;
            case "2":
                L_javascript = " repwindow=window.open('quarimex_tra_xpdv.aspx?e_nope=" + L_nope + "','Transaccion-M2','fullscreen=yes,scrollbars=yes');";
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "MiScript", L_javascript, true);
                break;
            case "3":
                L_javascript = " repwindow=window.open('quarimex_tra_xcmp.aspx?e_nope=" + L_nope + "','Transaccion-M3','fullscreen=yes,scrollbars=yes');";
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "MiScript", L_javascript, true);
                break;
            case "4":
                L_javascript = " repwindow=window.open('quarimex_tra_xxls_ent.aspx','Transaccion-M4','fullscreen=yes,scrollbars=yes');";
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "MiScript", L_javascript, true);
                break;
            case "5":
                L_javascript = " repwindow=window.open('quarimex_tra_tlent.aspx','Transaccion-M5','fullscreen=yes,scrollbars=yes');";
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "MiScript", L_javascript, true);
                break;
            case "6":
                L_javascript = " repwindow=window.open('quarimex_tra_ilent.aspx?e_nope=" + L_nope + "','Transaccion-M6','fullscreen=yes,scrollbars=yes');";
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "MiScript", L_javascript, true);
                break;
        }
    }

    protected void B1_VariablesEnviar()
    {
        // Takes fields 3, 4, 5, 8 and 2 of the nine-field value; with the example these are M1,
        // T2, O3, Doc and Alta.
        L_nmod = G_Parte[3];
        L_ntra = G_Parte[4];
        L_nope = G_Parte[5];
        // SG_ntop is always "1" from this page, and SG_rxp and SG_pag are reset to fixed values on
        // every selection.
        L_ntop = "1";

        L_nomt=G_Parte[8];
        L_nomo = G_Parte[2];

        Session["SG_nmod"] = L_nmod;
        Session["SG_ntra"] = L_ntra;
        Session["SG_nope"] = L_nope;
        Session["SG_ntop"] = L_ntop;

        Session["SG_nomt"] = L_nomt;
        Session["SG_nomo"] = L_nomo;

        Session["SG_rxp"] = "10";
        Session["SG_pag"] = "1";
    }

    protected void lnk_salida_Click(object sender, EventArgs e)
    {
        // L_nusr was read in Page_Init, so the procedure receives the user number before
        // Session.Clear removes it.
        X0_exec("quarimex$2013..dt_a$$_$dses @p0", L_nusr);
        Session.Clear();
        // Response.Redirect with only a URL ends the current response.
        Response.Redirect("../quarimex_k_inisal.aspx");
    }

    protected void X0_exec(string instruccionSQL, params string[] e_valores)
    {
        SqlCommand comando = new SqlCommand(instruccionSQL, G_ConectaBD);
        for (int i = 0; i < e_valores.Length; i++) { comando.Parameters.AddWithValue("@p" + i, e_valores[i]); }
        G_ConectaBD.Open();
        try
        {
            SqlDataReader registro = comando.ExecuteReader();
            while (registro.Read())
            {
                // The trailing 'ç' makes the split return the value plus an empty piece; G_String
                // keeps the value from the last row read.
                G_Columnas = string.Format("{0}ç", registro[0]);
                G_Col = G_Columnas.Split('ç');
                G_String = G_Col[0];
            }
        }
        finally { G_ConectaBD.Close(); }
    }

    /// <summary>
    /// Runs SQL text without parameters and keeps the first two columns of the last row in LX_cusr
    /// and LX_cses; read errors are shown in lbluser.
    /// </summary>
    protected void Y0_Seg(string instruccionSQL)
    {
        SqlCommand comando = new SqlCommand(instruccionSQL, G_ConectaBD);
        G_ConectaBD.Open();
        try
        {
            SqlDataReader registro = comando.ExecuteReader();
            while (registro.Read())
            {
                G_Columnas = string.Format("{0}ç{1}", registro[0], registro[1]);
                G_Col = G_Columnas.Split('ç');
                LX_cusr = G_Col[0]; LX_cses = G_Col[1];
            }
        }
        catch (SqlException) { lbluser.Text = "Error: en la lectura"; }
        finally { G_ConectaBD.Close(); }
    } //------------------------Codigo de control seguridad
}
