// Estilo de borde de las listas: las paginas solo lo construyen.
public class Sys_BorderStyle
{
}
