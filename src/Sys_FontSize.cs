// Estilo de fuente de las listas: las paginas solo lo construyen.
public class Sys_FontSize
{
}
