/*
 * Holds the configuration error code for an internal asset failure, which is 1.
 */
namespace Game.Core.Conf
{
  public static class ConfigExceptionNo
  {
    public const int INTERNAL_ASSET_ERROR = 1;
  }
}
