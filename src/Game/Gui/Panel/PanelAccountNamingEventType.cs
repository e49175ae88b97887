/*
 * Event codes 0 and 1 for the two click actions of the account naming panel.
 */
namespace Game.Gui.Panel
{
  public static class PanelAccountNamingEventType
  {
    //返回登入
    public const int CLICK_GAME_START = 0; //主介面
    public const int CLICK_RETURN_MAJOR_LOGIN = 1; //主登入介面
  }
}
