/*
 * Enumerates audio categories, with Bgm, Sfx and Voice at 0 to 2 and All at 3.
 */
namespace Game.Core.Audio
{
  public enum AudioType
  {
    Bgm = 0,
    Sfx = 1,
    Voice = 2,
    All = 3
  }
}
