/*
 * Login contract: send with an optional token, handle reply text, and log in from an ArrayList.
 */
using System.Collections;
using Game.Device;

namespace Game.Login
{
  public interface ILoginBehavior
  {


    void SendLogin(string strToken = "");
    void HandlerLoginProc(string strData);
    void LoginServer(ArrayList parm);

  }


}
