/*
 * Notification kinds; by default Normal is 0 and RepetirAnualmente is 4.
 */
namespace Base.Interfaces
{
    public enum TipoNotificacao
    {
        Normal,
        Repetir,
        RepetirSemanalmente,
        RepetirMensalmente,
        RepetirAnualmente
    };
}
