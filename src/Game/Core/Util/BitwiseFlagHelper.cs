/*
 * Tests, sets and clears integer bit flags. HasFlag is true only when every bit of flag is set in
 * value, so a flag of 0 always matches.
 */
namespace Game.Core.Util
{
    public static class BitwiseFlagHelper
    {
        public static bool HasFlag(int value, int flag)
        {
            return (value & flag) == flag;
        }

        public static int SetFlag(int value, int flag)
        {
            return value |= flag;
        }

        public static int UnsetFlag(int value, int flag)
        {
            return value &= ~flag;
        }
    }
}
