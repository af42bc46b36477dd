using System.Text.RegularExpressions;

namespace Quarimex.Tests;

// Sign-in, home, menu and the pages beside them.
public class SitioTests
{
    [Fact]
    public async Task Entrada_rechaza_usuario_vacio_y_abre_el_inicio()
    {
        var u = new Usuario();
        await u.Get("quarimex_k_inisal.aspx");
        // An empty user number keeps the user on the sign-in page with a warning. No redirect
        // happens.
        await u.Envia(null, ("txtnusr", ""), ("btnentrar", "Entrar"));
        Assert.Equal("quarimex_k_inisal.aspx", u.Donde);
        Assert.Contains("Necesitas Capturar tu Numero de Usuario", u.Pagina);

        u = await Usuario.Entra();
        Assert.Equal("Default3.aspx", u.Donde);
        Assert.Contains("src=\"quarimex_tra_tiptree.aspx\"", u.Pagina);
        Assert.Contains("src=\"quarimex_tra_hmen.aspx\"", u.Pagina);
        Assert.Contains("Menu-principal.png", u.Pagina);
    }

    [Fact]
    public async Task Menu_muestra_el_arbol_y_el_reconocedor()
    {
        var u = await Usuario.Entra();
        await u.Get("tra/quarimex_tra_tiptree.aspx");
        // Every row of the menu table must show up as link text, read in its stored order.
        foreach (var hoja in await Bd.Filas("SELECT nombre FROM menu ORDER BY orden"))
            Assert.Contains(">" + hoja + "</a>", u.Pagina);
        Assert.Contains("Reconocedor", u.Pagina);
        Assert.Contains("Usuario " + u.Nusr, u.Pagina);

        await u.Envia("men_rec", "0_0");
        Assert.Matches("id=\"lbltem\">1:11<", u.Pagina);
    }

    [Fact]
    public async Task Hoja_del_menu_abre_su_entrada()
    {
        var u = await Usuario.Entra();
        // The fourth leaf opens the cmp entry with operation 13, the same nope the job tests use
        // for cmp.
        Assert.Equal("quarimex_tra_xcmp.aspx?e_nope=13", await u.Menu(3));
        await u.Get("tra/quarimex_tra_xlssegi.aspx");
        Assert.Contains("Transaccion: Transacciones de Prueba", u.Pagina);
        Assert.Contains("(Operacion: Comparacion de Archivos)", u.Pagina);
    }

    [Fact]
    public async Task Salida_termina_la_sesion()
    {
        var u = await Usuario.Entra();
        // A running process is set first so that signing out has a state to clear.
        await u.Proceso("1");
        await u.Get("tra/quarimex_tra_tiptree.aspx");
        await u.Envia("lnk_salida");
        Assert.Equal("quarimex_k_inisal.aspx", u.Donde);
        // After sign-out, no state is left for this user, and the tree no longer names them.
        Assert.Null(await Bd.Valor("SELECT estado FROM proceso WHERE nusr = $1", u.Nusr));
        await u.Get("tra/quarimex_tra_tiptree.aspx");
        Assert.DoesNotContain("Usuario " + u.Nusr, u.Pagina);
    }

    [Fact]
    public async Task Encabezado_y_su_boton_de_inicio()
    {
        var u = await Usuario.Entra();
        await u.Get("tra/quarimex_tra_hmen.aspx");
        Assert.Contains(await Bd.Valor("SELECT texto FROM texto WHERE clave = 't$$'"), u.Pagina);
        // An image button posts its click point as .x and .y fields. Any coordinates count as a
        // click.
        await u.Envia(null, ("imbinicio.x", "5"), ("imbinicio.y", "5"));
        Assert.Equal("quarimex_tra_inifrm.aspx", u.Donde);
        Assert.Contains("href=\"Default3.aspx\"", u.Pagina);
    }

    [Fact]
    public async Task Calendario_devuelve_la_fecha_elegida()
    {
        var u = new Usuario();
        await u.Get("tra/quarimex_tra_fech.aspx?e_napl=e_fecha");
        // The postback argument of the day link showing 15 is its day count from 1 January 2000.
        var dia = Regex.Match(u.Pagina, @"__doPostBack\('Calfech','(\d+)'\)[^>]*>15<").Groups[1].Value;
        await u.Envia("Calfech", dia);
        // Rebuilt with that same base. An argument of 31 gives 02/01/2000 in MM/dd/yyyy.
        var fecha = new DateTime(2000, 1, 1).AddDays(int.Parse(dia)).ToString("MM/dd/yyyy");
        Assert.Contains("id=\"Label1\">" + fecha + "<", u.Pagina);
        // The chosen date is also written back to the opener's field named by e_napl.
        Assert.Contains("window.opener.form1[\"e_fecha\"].value='" + fecha + "'", u.Pagina);
    }

    [Fact]
    public async Task Pagina_de_dos_vistas_cambia_de_vista()
    {
        var u = new Usuario();
        await u.Get("tra/Default2.aspx");
        Assert.Contains("Vista Uno", u.Pagina);
        await u.Envia(null, ("Button2", "Pagina Dos"));
        Assert.Contains("Vista Dos", u.Pagina);
        await u.Envia(null, ("Button1", "Pagina Uno"));
        Assert.Contains("Vista Uno", u.Pagina);
    }

    [Fact]
    public async Task Catalogo_pone_su_titulo()
    {
        var u = new Usuario();
        await u.Get("tra/quarimex_tra_xxx.aspx");
        // All whitespace is stripped before matching, so only the characters of the title are
        // checked, not its spacing or line breaks.
        Assert.Contains("<title>Catalogo.-XXX</title>", Regex.Replace(u.Pagina, @"\s+", ""));
    }
}
