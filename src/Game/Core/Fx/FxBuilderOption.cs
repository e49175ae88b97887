/*
 * Bit flags for Fx builder options: None is zero, and Hiding is bit 1, which can be combined with
 * bitwise OR.
 */
using System;

namespace Game.Core.Fx
{
  [Flags]
  public enum FxBuilderOption
  {
    None = 0,
    Hiding = 1
  }
}
