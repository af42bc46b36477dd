/*
 * Drives the site as one logged-in user from xUnit tests and checks results straight in its
 * PostgreSQL database. Usuario keeps a cookie session, and each response passes through Lee, which
 * stores its status, URL and body. Envia rebuilds a postback from the hidden fields of that stored
 * body, so a page must be read before it is posted. Bd opens a fresh connection per query and
 * returns the first column of each row as text.
 */
using System.Net;
using System.Text.RegularExpressions;
using Npgsql;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Quarimex.Tests;

// A person using the site that start.sh serves on 127.0.0.1:8080: one session (cookies), the last
// page read, and Web Forms postbacks of that page.
public sealed class Usuario
{
    /// <summary>
    /// Seconds of the day mod 100000, times 100: second 12345 gives 1234500, so the first user is
    /// 1234501.
    /// </summary>
    static int siguiente = (int)(DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond % 100000) * 100;
    readonly HttpClient http = new(new HttpClientHandler { CookieContainer = new CookieContainer() })
    { BaseAddress = new Uri("http://127.0.0.1:8080/") };

    /// <summary>
    /// Interlocked keeps numbers distinct even if instances are made on several threads.
    /// </summary>
    public string Nusr { get; } = Interlocked.Increment(ref siguiente).ToString();
    public string Pagina { get; private set; } = "";
    public string Url { get; private set; } = "";
    public HttpStatusCode Estado { get; private set; }

    public static async Task<Usuario> Entra()
    {
        var u = new Usuario();
        await u.Get("quarimex_k_inisal.aspx");
        // Posts the login form that the Get above left in Pagina.
        await u.Envia(null, ("txtnusr", u.Nusr), ("btnentrar", "Entrar"));
        return u;
    }

    public async Task<string> Get(string ruta) => await Lee(await http.GetAsync(ruta));

    // Posts the form of the last page, as its control named target would (null: a plain submit).
    public async Task<string> Envia(string target, params (string, string)[] campos) => await Envia(target, "", campos);

    public async Task<string> Envia(string target, string argumento, params (string, string)[] campos)
    {
        // Only hidden inputs with attributes in exactly this order are carried over; values are
        // decoded because FormUrlEncodedContent encodes them again.
        var datos = Regex.Matches(Pagina, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\"")
            .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
        if (target != null) { datos["__EVENTTARGET"] = target; datos["__EVENTARGUMENT"] = argumento; }
        // Given fields override hidden ones of the same name.
        foreach (var (nombre, valor) in campos) datos[nombre] = valor;
        return await Lee(await http.PostAsync(Url, new FormUrlEncodedContent(datos)));
    }

    async Task<string> Lee(HttpResponseMessage r)
    {
        Estado = r.StatusCode;
        // Records the final request's path, so the next Envia posts back to the page actually
        // reached.
        Url = r.RequestMessage.RequestUri.PathAndQuery;
        return Pagina = await r.Content.ReadAsStringAsync();
    }

    // Picks the menu leaf of a mode and returns the entry page its script opens.
    public async Task<string> Menu(int modo)
    {
        await Get("tra/quarimex_tra_tiptree.aspx");
        // Mode 3 sends the argument "sel|0_0_3".
        await Envia("tre_menu", "sel|0_0_" + modo);
        // Empty when the page has no window.open call.
        return Regex.Match(Pagina, @"window\.open\('([^']*)'").Groups[1].Value;
    }

    public async Task<string> Abre(int modo) => await Get("tra/" + await Menu(modo));

    // Clicks the action link of a frame whose text is accion, with the two boxes filled.
    public async Task<string> Accion(string marco, string accion, string id = "", string valores = "")
    {
        await Get("tra/quarimex_tra_" + marco + ".aspx");
        // An empty match means no link with that text, and the assertion then fails the test.
        var liga = Regex.Match(Pagina, "id=\"(lnk\\d+)\"[^>]*>" + accion + "</a>").Groups[1].Value;
        Assert.NotEqual("", liga);
        return await Envia(liga, ("txtid", id), ("txtxreg", valores));
    }

    /// <summary>
    /// Empty when none of the three labels is found.
    /// </summary>
    public string Mensaje => WebUtility.HtmlDecode(Regex.Match(Pagina, "id=\"(?:lblmens|mens|lblemp)\">([^<]*)<").Groups[1].Value);

    /// <summary>
    /// "/tra/a.aspx?x=1" gives "a.aspx".
    /// </summary>
    public string Donde => Url.Split('?')[0].Split('/').Last();

    /// <summary>
    /// Upsert keyed on nusr, so a user holds one process state.
    /// </summary>
    public async Task Proceso(string estado) =>
        await Bd.Ejecuta("INSERT INTO proceso VALUES ($1, $2) ON CONFLICT (nusr) DO UPDATE SET estado = $2", Nusr, estado);
}

// The database behind the stand-in, read to check a result.
public static class Bd
{
    static readonly string conexion = "Host=/var/run/postgresql;Database=quarimex;Username=" + Environment.UserName;

    public static async Task<string> Valor(string sql, params object[] valores)
    {
        var filas = await Filas(sql, valores);
        // Null when the query returns no rows.
        return filas.Count == 0 ? null : filas[0];
    }

    public static async Task<List<string>> Filas(string sql, params object[] valores)
    {
        await using var c = new NpgsqlConnection(conexion);
        await c.OpenAsync();
        await using var cmd = new NpgsqlCommand(sql, c);
        // Values bind in order to $1, $2 and so on.
        foreach (var v in valores) cmd.Parameters.Add(new NpgsqlParameter { Value = v });
        var filas = new List<string>();
        await using var r = await cmd.ExecuteReaderAsync();
        while (await r.ReadAsync()) filas.Add(Convert.ToString(r.GetValue(0)));
        return filas;
    }

    /// <summary>
    /// RETURNING 1 lets a write statement run through the reader used by Filas.
    /// </summary>
    public static async Task Ejecuta(string sql, params object[] valores) => await Filas(sql + " RETURNING 1", valores);

    /// <summary>
    /// Sorts archi by its number after the first character, so "A10" comes before "A9".
    /// </summary>
    public static async Task<string> Archivo(Usuario u, string nope) =>
        await Valor("SELECT archi FROM archivo WHERE nusr = $1 AND nope = $2 ORDER BY substr(archi, 2)::int DESC LIMIT 1", u.Nusr, nope);
}
