/*
 * Enumerates lottery kinds: None at 0, then three Bingo variants at 1 to 3.
 */
namespace Game.Gamble
{
  public enum LotteryType
  {
    None = 0,
    Bingo_None = 1,
    Bingo_five = 2,
    Bingo_Three = 3
  }
}
