/*
 * Separates Main scenes from Sub scenes, numbered 0 and 1 implicitly.
 */
namespace Game.Core.Scene
{
  public enum SceneType

  {
    Main,
    Sub
  }
}
