/*
 * Byte-backed enum of four corners, 0 to 3; the default value 0 is UpperLeft.
 */
namespace CodeStage.AdvancedFPSCounter.Labels
{
    public enum LabelAnchor : byte
    {
        UpperLeft = 0,
        UpperRight = 1,
        LowerLeft = 2,
        LowerRight = 3,
    }
}
