/*
 * Separates editor runs from production runs; by implicit numbering Editor is 0 and Production is
 * 1.
 */
namespace Game.Core.Common
{
  public enum GameRuntimeMode
  {
    Editor,
    Production
  }
}
