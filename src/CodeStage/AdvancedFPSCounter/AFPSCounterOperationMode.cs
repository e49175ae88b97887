/*
 * Byte-backed three-state mode numbered 0 to 2; an unset field reads as Disabled, which holds 0.
 */
namespace CodeStage.AdvancedFPSCounter
{
    public enum AFPSCounterOperationMode : byte
    {
        Disabled = 0,
        Background = 1,
        Normal = 2,
    }
}
