/*
 * Switches a two-page MultiView with two buttons that act as tabs. Each click handler picks a
 * view, paints its own button white and paints the other button silver.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class t__Default2 : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Colors are set only on the first request. BackColor is kept in view state, so later
        // postbacks keep whatever colors the last click set.
        if (!IsPostBack)
        {
            Button2.BackColor = System.Drawing.Color.Silver;
            Button1.BackColor = System.Drawing.Color.White;
        }

    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        //  Establece la vista activa a la página uno.
        MultiView1.ActiveViewIndex = 0;
        Button2.BackColor = System.Drawing.Color.Silver;
        Button1.BackColor = System.Drawing.Color.White;
    }

    protected void Button2_Click(object sender, EventArgs e)
    {
        //  Establece la vista activa a la página dos.
        MultiView1.ActiveViewIndex = 1;
        Button1.BackColor = System.Drawing.Color.Silver;
        Button2.BackColor = System.Drawing.Color.White;
    }
}
