/*
 * Enumerates resource categories, numbered 0 to 4, from Audio to Panel.
 */
namespace Game.Core.Common
{
  public enum ResType
  {
    Audio = 0,
    Char = 1,
    Fx = 2,
    Item = 3,
    Panel = 4
  }
}
