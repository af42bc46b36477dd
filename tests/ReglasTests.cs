namespace Quarimex.Tests;

// The rules the jobs rest on, through the cmp frame.
public class ReglasTests
{
    [Fact]
    public async Task Validacion_cuenta_los_valores_y_rechaza_los_vacios()
    {
        // File 2 of the cmp frame starts empty, so the six rows inserted here take ids 1 to 6 in
        // order.
        var (u, archi2) = await TrabajosTests.Cmp();
        // A trailing comma adds no fourth value, so "d,e,f," passes. The empty row counts as zero
        // values rather than one empty value.
        foreach (var r in new[] { "a,b,c", "a,b", "a,,c", "a,b,c,d", "", "d,e,f," })
            await u.Accion("cmpfrm2", "Insertar", "", r);
        await u.Accion("cmpfrm2", "Validar");
        // File 1 is reported first, then file 2 with all six rows.
        Assert.Equal("Validacion: 2 de 2 registros correctos / Validacion: 2 de 6 registros correctos", u.Mensaje);
        Assert.Equal(new[] { "OK", "Se esperan 3 valores y tiene 2", "Hay un valor vacio", "Se esperan 3 valores y tiene 4",
            "Se esperan 3 valores y tiene 0", "OK" }, await Bd.Filas("SELECT diag FROM registro WHERE archi = $1 ORDER BY id", archi2));
    }

    [Fact]
    public async Task Registro_que_no_existe()
    {
        var (u, archi2) = await TrabajosTests.Cmp();
        await u.Accion("cmpfrm2", "Insertar", "", "a,b,c");
        // An unknown id and an empty id are both refused with a message. The empty id is reported
        // as 0, and the one stored row stays as it was.
        await u.Accion("cmpfrm2", "Modificar", "99", "x,y,z");
        Assert.Equal("El Registro 99 no existe", u.Mensaje);
        await u.Accion("cmpfrm2", "Eliminar", "");
        Assert.Equal("El Registro 0 no existe", u.Mensaje);
        Assert.Equal(new[] { "a,b,c" }, await Bd.Filas("SELECT valores FROM registro WHERE archi = $1", archi2));
    }

    [Fact]
    public async Task Error_del_procedimiento_llega_como_SqlException()
    {
        var (u, _) = await TrabajosTests.Cmp();
        // A non-numeric id reaches the database. Its error comes back as a 500 page naming
        // SqlException.
        await u.Accion("cmpfrm2", "Modificar", "uno", "x,y,z");
        Assert.Equal(System.Net.HttpStatusCode.InternalServerError, u.Estado);
        Assert.Contains("SqlException", u.Pagina);
        Assert.Contains("invalid input syntax for type integer", u.Pagina);
    }
}
