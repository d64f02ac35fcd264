/*
 * Repeat options for an event; RepetirConverter shows no label for Vazio.
 */
namespace Aplicativo.Models.Enums
{
    public enum RepetirEnum
    {
        Vazio,
        EventoU,
        RepetirD,
        RepetirS,
        RepetirM,
        RepetirA
    }
}
