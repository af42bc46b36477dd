using System.Net;
using System.Text.RegularExpressions;

namespace Quarimex.Tests;

// Entries and the jobs of each work file, through the frames as a person clicks them.
public class TrabajosTests
{
    /// <summary>
    /// Gives "valores|diag", with a missing diag shown as empty. "a,b,c|" therefore means not yet
    /// validated. The result is null when the row does not exist.
    /// </summary>
    static async Task<string> Registro(string archi, int id) =>
        await Bd.Valor("SELECT valores || '|' || coalesce(diag, '') FROM registro WHERE archi = $1 AND id = $2", archi, id);

    static async Task<string> Dato(string nope, int id) =>
        await Bd.Valor("SELECT valores FROM dato WHERE nope = $1 AND id = $2", nope, id);

    static async Task<List<string>> Valores(string archi) =>
        await Bd.Filas("SELECT valores FROM registro WHERE archi = $1 ORDER BY id", archi);

    static async Task<string> Seguimientos(Usuario u, string nope) =>
        await Bd.Valor("SELECT count(*) FROM seguimiento WHERE nusr = $1 AND nope = $2", u.Nusr, nope);

    /// <summary>
    /// nope is always the mode plus 10. Only cmp (mode 3) makes two files.
    /// </summary>
    [Theory]
    [InlineData(0, "10", "quarimex_tra_xflifrm.aspx", 1)]
    [InlineData(1, "11", "quarimex_tra_xent_ent.aspx", 1)]
    [InlineData(2, "12", "quarimex_tra_xpdv.aspx", 1)]
    [InlineData(3, "13", "quarimex_tra_cmpfrm2.aspx", 2)]
    [InlineData(4, "14", "quarimex_tra_xxls_ent.aspx", 1)]
    [InlineData(5, "15", "quarimex_tra_txflifrm.aspx", 1)]
    [InlineData(6, "16", "quarimex_tra_ilent.aspx", 1)]
    public async Task Entrada_crea_su_archivo_de_trabajo(int modo, string nope, string pagina, int archivos)
    {
        var u = await Usuario.Entra();
        await u.Abre(modo);
        Assert.Equal(pagina, u.Donde);
        Assert.Equal(archivos.ToString(), await Bd.Valor("SELECT count(*) FROM archivo WHERE nusr = $1 AND nope = $2", u.Nusr, nope));
        // Skipped for cmp, whose frame file starts empty. Its copy of dato lives in file 1, which
        // is checked separately.
        if (modo != 3)
        {
            var copiados = await Valores(await Bd.Archivo(u, nope));
            Assert.Equal(await Bd.Filas("SELECT valores FROM dato WHERE nope = $1 ORDER BY id", nope), copiados);
            // Modes 0 to 2 must copy at least one row. The rest may start empty.
            if (modo < 3) Assert.NotEmpty(copiados);
        }
        // The continue link is optional. When present, the page names the work file and the link
        // leads to the record entry form.
        var liga = Regex.Match(u.Pagina, "id=\"continuar\" href=\"([^\"]+)\"").Groups[1].Value;
        if (liga.Length > 0)
        {
            Assert.Contains(await Bd.Archivo(u, nope), u.Pagina);
            await u.Get("tra/" + liga);
            Assert.Contains("id=\"txtxreg\"", u.Pagina);
        }
    }

    // cmp: file 2 is the frame's file, file 1 the other one.
    internal static async Task<(Usuario, string)> Cmp()
    {
        // Mode 3 is the cmp entry, operation 13.
        var u = await Abre(3);
        return (u, await Bd.Archivo(u, "13"));
    }

    [Fact]
    public async Task Cmp_inserta_en_el_archivo_2()
    {
        var (u, archi2) = await Cmp();
        await u.Accion("cmpfrm2", "Insertar", "", "a,b,c");
        Assert.Equal("quarimex_tra_cmpfrm2.aspx", u.Donde);
        Assert.Equal("a,b,c|", await Registro(archi2, 1));
        await u.Get("tra/quarimex_tra_pdvfrm.aspx");
        // The pdv page lists the row just inserted through cmp.
        Assert.Contains("<td >a,b,c</td>", u.Pagina);
    }

    [Fact]
    public async Task Cmp_modifica_el_archivo_2()
    {
        var (u, archi2) = await Cmp();
        await u.Accion("cmpfrm2", "Insertar", "", "a,b,c");
        await u.Accion("cmpfrm2", "Modificar", "1", "x,y,z");
        Assert.Equal("Registro Modificado: 1", u.Mensaje);
        Assert.Equal("x,y,z|", await Registro(archi2, 1));
    }

    [Fact]
    public async Task Cmp_elimina()
    {
        var (u, archi2) = await Cmp();
        await u.Accion("cmpfrm2", "Insertar", "", "a,b,c");
        await u.Accion("cmpfrm2", "Insertar", "", "d,e,f");
        // Deleting id 1 does not renumber the rows: d,e,f keeps id 2.
        await u.Accion("cmpfrm2", "Eliminar", "1");
        Assert.Equal("Registro Eliminado: 1", u.Mensaje);
        Assert.Null(await Registro(archi2, 1));
        Assert.Equal("d,e,f|", await Registro(archi2, 2));
    }

    [Fact]
    public async Task Cmp_prepara()
    {
        var (u, archi2) = await Cmp();
        // Prepare trims the blanks around each value: " a , b ,c" becomes "a,b,c".
        await u.Accion("cmpfrm2", "Insertar", "", " a , b ,c");
        await u.Accion("cmpfrm2", "Preparar");
        Assert.Equal("Preparacion Completada: 1 registros", u.Mensaje);
        Assert.Equal("a,b,c|", await Registro(archi2, 1));
    }

    [Fact]
    public async Task Cmp_valida_los_dos_archivos()
    {
        var (u, archi2) = await Cmp();
        await u.Accion("cmpfrm2", "Insertar", "", "a,b,c");
        await u.Accion("cmpfrm2", "Validar");
        Assert.Equal("quarimex_tra_xcmpval.aspx", u.Donde);
        // File 1 holds the two copied rows and is reported first. Both files end in state V.
        Assert.Equal("Validacion: 2 de 2 registros correctos / Validacion: 1 de 1 registros correctos", u.Mensaje);
        Assert.Equal("a,b,c|OK", await Registro(archi2, 1));
        // Filtered by user only, so this relies on the user owning just these two files.
        Assert.Equal(new[] { "V", "V" }, await Bd.Filas("SELECT estado FROM archivo WHERE nusr = $1", u.Nusr));
    }

    [Fact]
    public async Task Cmp_modifica_el_archivo_1()
    {
        var (u, archi2) = await Cmp();
        // File 1 is the user's other file, holding a copy of dato for operation 13.
        var archi1 = await Bd.Valor("SELECT archi FROM archivo WHERE nusr = $1 AND archi <> $2", u.Nusr, archi2);
        Assert.Equal(await Bd.Filas("SELECT valores FROM dato WHERE nope = '13' ORDER BY id"), await Valores(archi1));
        await u.Accion("cmpfrm2", "Insertar", "", "a,b,c");
        // The cmpfrm frame edits file 1 and leaves file 2 untouched.
        await u.Accion("cmpfrm", "Modificar", "1", "q,w,e");
        Assert.Equal("quarimex_tra_cmpfrm.aspx", u.Donde);
        Assert.Equal("Registro Modificado: 1", u.Mensaje);
        Assert.Equal("q,w,e|", await Registro(archi1, 1));
        Assert.Equal("a,b,c|", await Registro(archi2, 1));
    }

    // The wait pages: back to their frame when the user's process state is '9', the operation's
    // body while it runs.
    [Theory]
    [InlineData(0, "xflienv_i", "quarimex_tra_xflifrm.aspx")]
    [InlineData(0, "xflivali_i", "quarimex_tra_xflifrm.aspx")]
    [InlineData(0, "xfliactrep_i", "quarimex_tra_xfliactrep_ir.aspx")]
    [InlineData(0, "xprep_i", "quarimex_tra_xlisfrm.aspx")]
    [InlineData(5, "txflienv_i", "quarimex_tra_txflifrm.aspx")]
    [InlineData(5, "txfliactrep_i", "quarimex_tra_txfliactrep_ir.aspx")]
    [InlineData(5, "txfliprep_i", "quarimex_tra_txflifrm.aspx")]
    [InlineData(4, "xlsenv_i", "quarimex_tra_xlsfrm.aspx")]
    public async Task Espera_regresa_al_terminar_el_proceso(int modo, string pagina, string destino)
    {
        var u = await Usuario.Entra();
        await u.Abre(modo);
        // Before any process is marked running, the page returns straight to its destination.
        await u.Get("tra/quarimex_tra_" + pagina + ".aspx");
        Assert.Equal(destino, u.Donde);
        if (pagina == "xprep_i") Assert.Equal("Preparacion Completada...", u.Mensaje);

        // With the process marked "1", the same page stays put and shows the operation's body.
        await u.Proceso("1");
        await u.Get("tra/quarimex_tra_" + pagina + ".aspx");
        Assert.Equal("quarimex_tra_" + pagina + ".aspx", u.Donde);
        Assert.Contains("<div id=\"body\"><h3>", u.Pagina);
    }

    [Fact]
    public async Task Txfli_inserta()
    {
        var u = await Usuario.Entra();
        await u.Abre(5);
        await u.Accion("txflifrm", "Insertar", "", "linea uno,a,b");
        // Insert drops the trailing comma but keeps inner blanks until Prepare.
        await u.Accion("txflifrm", "Insertar", "", " dos , c ,d,");
        var valores = await Valores(await Bd.Archivo(u, "15"));
        // The count covers the copied rows as well as the new ones.
        Assert.Equal("Registro Agregado, el archivo tiene " + valores.Count + " registros", u.Mensaje);
        Assert.Equal(new[] { "linea uno,a,b", " dos , c ,d" }, valores.TakeLast(2));
    }

    [Fact]
    public async Task Txfli_prepara()
    {
        var u = await Usuario.Entra();
        await u.Abre(5);
        await u.Accion("txflifrm", "Insertar", "", " dos , c ,d,");
        await u.Accion("txflifrm", "Preparar");
        Assert.StartsWith("Preparacion Completada:", u.Mensaje);
        var archi = await Bd.Archivo(u, "15");
        Assert.Equal("P", await Bd.Valor("SELECT estado FROM archivo WHERE archi = $1", archi));
        // Prepare trims the values and sets the file to state P.
        Assert.Equal("dos,c,d", (await Valores(archi)).Last());
    }

    [Fact]
    public async Task Txfli_aplica()
    {
        var u = await Usuario.Entra();
        await u.Abre(5);
        var copiados = (await Valores(await Bd.Archivo(u, "15"))).Count;
        // Rows start with the user number so they can be picked out of the shared dato table.
        await u.Accion("txflifrm", "Insertar", "", u.Nusr + ",b,c");
        await u.Accion("txflifrm", "Insertar", "", u.Nusr + ",,c");
        await u.Accion("txflifrm", "Aplicar");
        // Only the row with no empty value is applied. With 3 copied rows, the message says 4.
        Assert.Equal("Proceso Terminado: " + (copiados + 1) + " registros aplicados", u.Mensaje);
        Assert.Equal(new[] { u.Nusr + ",b,c" }, await Bd.Filas("SELECT valores FROM dato WHERE nope = '15' AND valores LIKE $1", u.Nusr + ",%"));
        Assert.Equal("1", await Seguimientos(u, "15"));
        // Applying leaves one tracking row and the process in state '9', the state that sends wait
        // pages back.
        Assert.Equal("9", await Bd.Valor("SELECT estado FROM proceso WHERE nusr = $1", u.Nusr));
    }

    static async Task<Usuario> Abre(int modo)
    {
        var u = await Usuario.Entra();
        await u.Abre(modo);
        return u;
    }

    [Fact]
    public async Task Xls_inserta()
    {
        var u = await Abre(4);
        await u.Accion("xlsfrm", "Insertar", "", u.Nusr + ",b,c");
        Assert.StartsWith("Registro Agregado, el archivo tiene", u.Mensaje);
        Assert.Equal("1", await Bd.Valor("SELECT count(*) FROM registro WHERE archi = $1 AND valores = $2", await Bd.Archivo(u, "14"), u.Nusr + ",b,c"));
    }

    [Fact]
    public async Task Xls_envia_con_todo_valido()
    {
        var u = await Abre(4);
        await u.Accion("xlsfrm", "Insertar", "", u.Nusr + ",b,c");
        await u.Accion("xlsfrm", "Enviar");
        Assert.Matches(@"^Proceso Terminado: \d+ registros aplicados$", u.Mensaje);
        Assert.Equal("1", await Bd.Valor("SELECT count(*) FROM dato WHERE nope = '14' AND valores = $1", u.Nusr + ",b,c"));
        Assert.Equal("1", await Seguimientos(u, "14"));
    }

    [Fact]
    public async Task Xls_envia_con_un_registro_invalido()
    {
        var u = await Abre(4);
        // A row with two values fails validation.
        await u.Accion("xlsfrm", "Insertar", "", u.Nusr + ",b");
        await u.Accion("xlsfrm", "Enviar");
        // One invalid row blocks the whole send: nothing reaches dato, and no tracking row is
        // written.
        Assert.Equal("Necesitas Corregir ,Revisa el Diagnostico?", u.Mensaje);
        Assert.Equal("0", await Bd.Valor("SELECT count(*) FROM dato WHERE nope = '14' AND valores = $1", u.Nusr + ",b"));
        Assert.Equal("0", await Seguimientos(u, "14"));
    }

    // A user who has sent one file, on one of the xls list pages.
    static async Task<Usuario> Lista(string accion)
    {
        var u = await Abre(4);
        await u.Accion("xlsfrm", "Insertar", "", u.Nusr + ",b,c");
        await u.Accion("xlsfrm", "Enviar");
        await u.Accion("xlsfrm", accion);
        return u;
    }

    /// <summary>
    /// Value of the first option, or empty when the list has none.
    /// </summary>
    static string Opcion(Usuario u) => Regex.Match(u.Pagina, "<option value=\"([^\"]+)\"").Groups[1].Value;

    [Fact]
    public async Task Seguimientos_lista_y_acceso()
    {
        var u = await Lista("Seguimientos");
        var id = await Bd.Valor("SELECT id FROM seguimiento WHERE nusr = $1", u.Nusr);
        Assert.Equal(id, Opcion(u));
        await u.Envia("lnkacce", ("lstseg", id));
        Assert.Contains("quarimex_tra_xlsacse.aspx?e_segi=" + id, u.Pagina);
        await u.Get("tra/quarimex_tra_xlsacse.aspx?e_segi=" + id);
        Assert.Contains("Fin del Formulario: Carga de Hoja", u.Pagina);
    }

    [Fact]
    public async Task Seguimientos_elimina()
    {
        var u = await Lista("Seguimientos");
        var id = Opcion(u);
        await u.Envia("lnkelim", ("lstseg", id));
        Assert.Equal("Seguimiento Eliminado: " + id, u.Mensaje);
        Assert.Equal("0", await Seguimientos(u, "14"));
        Assert.Equal("", Opcion(u));
    }

    [Fact]
    public async Task Seguimientos_sin_seleccion_avisa()
    {
        var u = await Lista("Seguimientos");
        await u.Envia("lnkacce");
        Assert.Contains("alert('Necesitas Seleccionar algun Seguimiento?');", u.Pagina);
        await u.Envia("lnkelim");
        Assert.Contains("alert('Necesitas Seleccionar algun Seguimiento?');", u.Pagina);
        Assert.Equal("1", await Seguimientos(u, "14"));
    }

    [Fact]
    public async Task Reportes_genera_y_lista()
    {
        var u = await Lista("Reportes");
        var nfor = await Bd.Valor("SELECT nfor FROM reporte WHERE nusr = $1", u.Nusr);
        // The page is decoded first, since the separator may be HTML-encoded.
        Assert.Contains("<option value=\"" + nfor + "\">" + nfor + " · Reporte de " + await Bd.Archivo(u, "14"), WebUtility.HtmlDecode(u.Pagina));
        // Opening Reportes generates a report and adds a second tracking row.
        Assert.Equal("2", await Seguimientos(u, "14"));
    }

    [Fact]
    public async Task Reportes_elimina()
    {
        var u = await Lista("Reportes");
        var nfor = await Bd.Valor("SELECT nfor FROM reporte WHERE nusr = $1", u.Nusr);
        await u.Envia("lnkelim", ("lstseg", nfor));
        Assert.Equal("Formato Eliminado: " + nfor, u.Mensaje);
        Assert.DoesNotContain("<option value=\"" + nfor + "\"", u.Pagina);
    }

    [Fact]
    public async Task Reportes_abre()
    {
        var u = await Lista("Reportes");
        var nfor = await Bd.Valor("SELECT nfor FROM reporte WHERE nusr = $1", u.Nusr);
        await u.Envia("lnkacce", ("lstseg", nfor));
        Assert.Contains("window.open('quarimex_tra_rep.aspx?t_nfor=" + nfor + "'", u.Pagina);
        await u.Get("tra/quarimex_tra_rep.aspx?t_nfor=" + nfor);
        Assert.Contains("Usuario: " + u.Nusr, u.Pagina);
    }

    [Fact]
    public async Task Formatos_lista_y_abre()
    {
        var u = await Lista("Reportes");
        var nfor = await Bd.Valor("SELECT nfor FROM reporte WHERE nusr = $1", u.Nusr);
        await u.Accion("xlsfrm", "Formatos");
        Assert.Contains("<option value=\"" + nfor + "\">", u.Pagina);
        await u.Envia("lnkacce", ("lstseg", nfor));
        Assert.Contains("window.open('quarimex_tra_rep_ir.aspx?t_nfor=" + nfor + "'", u.Pagina);
        await u.Get("tra/quarimex_tra_rep_ir.aspx?t_nfor=" + nfor);
        Assert.Contains("Fin del Formulario: Carga de Hoja", u.Pagina);
    }

    [Fact]
    public async Task Formatos_elimina()
    {
        var u = await Lista("Reportes");
        var nfor = await Bd.Valor("SELECT nfor FROM reporte WHERE nusr = $1", u.Nusr);
        await u.Accion("xlsfrm", "Formatos");
        await u.Envia("lnkelim", ("lstseg", nfor));
        Assert.Equal("Formato Eliminado: " + nfor, u.Mensaje);
        // nfor comes back as text, so the query casts it to int.
        Assert.Null(await Bd.Valor("SELECT nfor FROM reporte WHERE nfor = $1::int", nfor));
    }

    [Fact]
    public async Task Pdv_muestra_la_forma()
    {
        var u = await Abre(2);
        var archi = await Bd.Archivo(u, "12");
        var n = int.Parse(await Bd.Valor("SELECT count(*) FROM registro WHERE archi = $1", archi));
        Assert.True(n > 0);
        await u.Get("tra/quarimex_tra_pdvfrm.aspx");
        Assert.Contains("style='font-weight:bold;'>Punto de Venta</td>", u.Pagina);
        Assert.Contains("<u>Diagnostico</u>", u.Pagina);
        // The page has one right-aligned cell per record, and the count is spelled out by
        // qx_letras.
        Assert.Equal(n, Regex.Matches(u.Pagina, "<td align='right'>").Count);
        Assert.Contains("<tr><td>Registros</td><td>" + n + "</td></tr>", u.Pagina);
        Assert.Contains("Son " + await Bd.Valor("SELECT qx_letras($1)", n) + " registros", u.Pagina);
        Assert.Contains("Fin del Formulario: Punto de Venta", u.Pagina);
    }

    [Fact]
    public async Task Pdv_modifica_y_valida()
    {
        var u = await Abre(2);
        // The row is validated as it is changed, so its diag is already OK.
        await u.Accion("xpdvfrm", "Modificar y Validar", "1", "Lapiz,5,10.50");
        Assert.Equal("Registro Modificado: 1", u.Mensaje);
        Assert.Equal("Lapiz,5,10.50|OK", await Registro(await Bd.Archivo(u, "12"), 1));
    }

    [Fact]
    public async Task Pdv_envia_con_todo_valido()
    {
        var u = await Abre(2);
        var n = await Bd.Valor("SELECT count(*) FROM registro WHERE archi = $1", await Bd.Archivo(u, "12"));
        await u.Accion("xpdvfrm", "Enviar");
        // Every record of the file is applied, and dato for '12' ends with exactly that many rows.
        Assert.Equal("Proceso Terminado: " + n + " registros aplicados", u.Mensaje);
        Assert.Equal(n, await Bd.Valor("SELECT count(*) FROM dato WHERE nope = '12'"));
    }

    [Fact]
    public async Task Pdv_envia_con_un_registro_invalido()
    {
        var u = await Abre(2);
        // A single value fails validation and blocks the send, so dato row 1 keeps its old value.
        await u.Accion("xpdvfrm", "Modificar y Validar", "1", "Lapiz");
        await u.Accion("xpdvfrm", "Enviar");
        Assert.Equal("Necesitas Corregir ,Revisa el Diagnostico?", u.Mensaje);
        Assert.NotEqual("Lapiz", await Dato("12", 1));
    }

    [Fact]
    public async Task Pdv_elimina()
    {
        var u = await Abre(2);
        // Uses the file's highest id. Eliminar here removes the row from dato itself.
        var id = int.Parse(await Bd.Valor("SELECT max(id) FROM registro WHERE archi = $1", await Bd.Archivo(u, "12")));
        await u.Accion("xpdvfrm", "Eliminar", id.ToString());
        Assert.Equal("Datos Eliminados: 1", u.Mensaje);
        Assert.Null(await Dato("12", id));
    }

    [Fact]
    public async Task Pdv_modifica_y_aplica()
    {
        var u = await Abre(2);
        // Modify and apply writes straight to dato, with no separate send.
        await u.Accion("xpdvfrm", "Modificar y Aplicar", "1", "Lapiz,7,10.50");
        Assert.StartsWith("Datos Actualizados:", u.Mensaje);
        Assert.Equal("Lapiz,7,10.50", await Dato("12", 1));
    }
}
