/// <summary>
/// News action codes, where 0 is no action and 1 asks for all news.
/// </summary>
internal class DefNewsAction
{
    public const int NEWS_ACT_NONE = 0;
    public const int NEWS_ACT_GET_ALL_NEWS = 1;
}
