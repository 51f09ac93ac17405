/*
 * Each state after reset has its own bit value: 0, 1, 2, 4, 8.
 */
namespace Plugin.SEM.Interfaces
{
    public enum SemPluginState
    {
        States_Reset = 0,
        Aligning_Started = 1,
        Aligning_Stopped = 1 << 1,
        SBFI_Started = 1<<2,
        SBFI_Stopped = 1<<3
    }
}
