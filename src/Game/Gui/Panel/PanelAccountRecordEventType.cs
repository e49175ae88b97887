/*
 * Event codes 0 to 2 for the account record panel; 0 and 1 match PanelAccountNamingEventType.
 */
namespace Game.Gui.Panel
{
  public static class PanelAccountRecordEventType
  {
    //返回登入
    public const int CLICK_GAME_START = 0; //主介面
    public const int CLICK_RETURN_MAJOR_LOGIN = 1; //主登入介面

    //拍照留念
    public const int CLICK_TAKE_PHOTO = 2;
  }
}
