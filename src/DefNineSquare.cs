/*
 * Numbers the nine-square record categories by setting each constant to the previous one plus one,
 * so the values run from NONE at 0 through BLUE7 at 13 with no gaps.
 */
using UnityEngine;

class DefNineSquare
{
    public const int NINESQUARE_REC_OVERALL_NONE = 0;
    /// <summary>
    /// Adding or removing an entry in this chain shifts every later value, so codes already stored
    /// or sent would change meaning.
    /// </summary>
    public const int NINESQUARE_REC_OVERALL_FRUIT = NINESQUARE_REC_OVERALL_NONE + 1;
    public const int NINESQUARE_REC_OVERALL_CHERRY = NINESQUARE_REC_OVERALL_FRUIT + 1;           //櫻桃
    public const int NINESQUARE_REC_OVERALL_ORANGE = NINESQUARE_REC_OVERALL_CHERRY + 1;          //橘子
    public const int NINESQUARE_REC_OVERALL_APPLE = NINESQUARE_REC_OVERALL_ORANGE + 1;           //蘋果
    public const int NINESQUARE_REC_OVERALL_GRAPE = NINESQUARE_REC_OVERALL_APPLE + 1;            //葡萄
    public const int NINESQUARE_REC_OVERALL_WATERMELON = NINESQUARE_REC_OVERALL_GRAPE + 1;        //西瓜
    public const int NINESQUARE_REC_OVERALL_ANYBAR = NINESQUARE_REC_OVERALL_WATERMELON + 1;      //任意BAR
    public const int NINESQUARE_REC_OVERALL_1BAR = NINESQUARE_REC_OVERALL_ANYBAR + 1;        //1BAR
    public const int NINESQUARE_REC_OVERALL_2BAR = NINESQUARE_REC_OVERALL_1BAR + 1;         //2BAR
    public const int NINESQUARE_REC_OVERALL_3BAR = NINESQUARE_REC_OVERALL_2BAR + 1;         //3BAR
    public const int NINESQUARE_REC_OVERALL_ANY7 = NINESQUARE_REC_OVERALL_3BAR + 1;            //任意7
    public const int NINESQUARE_REC_OVERALL_RED7 = NINESQUARE_REC_OVERALL_ANY7 + 1;          //紅7
    public const int NINESQUARE_REC_OVERALL_BLUE7 = NINESQUARE_REC_OVERALL_RED7 + 1;            //藍7
    /// <summary>
    /// NUM works out to 14, one more than BLUE7, because it counts NONE as well; it can size an
    /// array indexed by these codes.
    /// </summary>
    public const int NINESQUARE_REC_OVERALL_NUM = NINESQUARE_REC_OVERALL_BLUE7 + 1;            //數量
}
