/*
 * Gives the current UTC time as fractional seconds since the Unix epoch.
 */
using System;

namespace Game.Core.Util
{
    public static class EpochTime
    {
        public static double Current
        {
            get
            {
                return (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
            }
        }
    }
}
