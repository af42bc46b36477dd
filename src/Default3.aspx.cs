/*
 * On every page load, gives the menu and application tables fixed sizes and single, non-repeating
 * background images, then sets the form's background styles.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class _Default3 : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        //Tamaño de la tabla
            Tab_menu.Height = 630;
            Tab_menu.Width  = 246;

            // Uses the same 630 height as the menu table.
            Tab_apl.Height = 630;
            Tab_apl.Width  = 1010;
            
        //Asigna o no Background a Tabla
            Tab_menu.BackImageUrl = "../$di/$def/$caj/Menu-principal.png";
            Tab_apl.BackImageUrl = "../$di/$def/$cua/Frame.png";
            // Without no-repeat, the browser tiles each image across the whole table.
            Tab_menu.Style.Add("background-repeat", "no-repeat");
            Tab_apl.Style.Add("background-repeat", "no-repeat");

            this.Page.Form.Style.Add("background-image", "../$di/$def/$fon/F4.jpg");
            this.Page.Form.Style.Add("background-color", "silver");

    }
}
