/*
 * Only 1 and 3 are named; default(BuildLanguage) is 0, which matches no member.
 */
namespace Game.Common
{
    public enum BuildLanguage
    {
        Taiwan = 1,
        English = 3,
    }
}
