/// <summary>
/// FB分享結果的定義
/// </summary>
class FeedPost
{
    /// <summary>
    /// Ends with a slash, as do both folder names below, so base, folder and file name join by
    /// plain concatenation with no added separators.
    /// </summary>
    public const string PICTURE_DEFAULT_URL_PUBLISH = "https://assets.example/patch/";    //圖片讀取位置
    public const string PICTURE_URL_FEED_PICTURES = "FeedPictures/";    //圖片讀取位置
    public const string PICTURE_URL_ACHIEVEMENT = "achievement/";    //圖片讀取位置
    /// <summary>
    /// The ten level pictures differ only in the digit 0 to 9 in their names.
    /// </summary>
    public const string PICTURE_FILENAME_0 = "lvFeed_0.jpg";            //圖片檔名
    public const string PICTURE_FILENAME_1 = "lvFeed_1.jpg";            //圖片檔名
    public const string PICTURE_FILENAME_2 = "lvFeed_2.jpg";            //圖片檔名
    public const string PICTURE_FILENAME_3 = "lvFeed_3.jpg";            //圖片檔名
    public const string PICTURE_FILENAME_4 = "lvFeed_4.jpg";            //圖片檔名
    public const string PICTURE_FILENAME_5 = "lvFeed_5.jpg";            //圖片檔名
    public const string PICTURE_FILENAME_6 = "lvFeed_6.jpg";            //圖片檔名
    public const string PICTURE_FILENAME_7 = "lvFeed_7.jpg";            //圖片檔名
    public const string PICTURE_FILENAME_8 = "lvFeed_8.jpg";            //圖片檔名
    public const string PICTURE_FILENAME_9 = "lvFeed_9.jpg";            //圖片檔名
    /// <summary>
    /// The slot jackpot and big win pictures keep the lvFeed_ prefix but name the event instead of
    /// a digit.
    /// </summary>
    public const string PICTURE_SLOTS_JACKPOT = "lvFeed_slots_jackpot.jpg";            //圖片檔名
    public const string PICTURE_SLOTS_BIG_WIN = "lvFeed_slots_bigwin.jpg";            //圖片檔名
}
