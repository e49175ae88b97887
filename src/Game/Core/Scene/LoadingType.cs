/*
 * Enumerates loading modes, numbered 0 to 3: normal, download, waiting and offline.
 */
namespace Game.Core.Scene
{
  public enum LoadingType
  {
    normal = 0,
    download = 1,
    waiting = 2,
    offline = 3
  }
}
