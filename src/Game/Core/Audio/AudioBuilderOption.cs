/*
 * Flags enum: combine options with |, and test with (option & Looping) != 0.
 */
using System;

namespace Game.Core.Audio
{
    [Flags]
    public enum AudioBuilderOption
    {
        None = 0,
        Looping = 1,
    }
}
