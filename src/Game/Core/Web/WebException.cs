/*
 * Turns numeric web, connection and login error codes into readable messages for the shared
 * exception base class, which passes each code along with its format arguments. Codes 1–3 and 5–8
 * have text. Any other code, 4 included, gives an empty message.
 */
using Game.Core.Common;

namespace Game.Core.Web
{
    public sealed class WebException : ExceptionBase
    {
        public WebException(int no, params object[] args) : base(no, args) { }

        protected override string ToMessage(int no, params object[] args)
        {
            string ret = string.Empty;

            switch (no)
            {
                case 1:
                    ret = string.Format("Loading failure");
                    break;
                case 2:
                    ret = string.Format("Conn2Svr by frontend fail");
                    break;
                case 3:
                    ret = string.Format("Connected PatchSvr Timeout");
                    break;
                case 5:
                    // Codes 5 to 8 read args by index. A caller that passes fewer arguments than
                    // the format reads makes the array lookup throw.
                    ret = string.Format("Frontend get token fail, web path{0}, protocol({1})", args[0], args[1]);
                    break;
                case 6:
                    // args[1] is never read, and the message prints pw(***) in its place. This
                    // code therefore needs at least four arguments.
                    ret = string.Format("Conn2Svr by Acc Fail, ac({0}), pw(***), host({1}), port({2})", args[0], args[2], args[3]);
                    break;
                case 7:
                    ret = string.Format("Facebook login fail, errmgs({0})", args[0]);
                    break;
                case 8:
                    // All four arguments are printed here, in the order webType, uid, host, port.
                    ret = string.Format("Conn2Svr by FB Fail, webType({0}), uid({1}) host({2}), port({3})", args[0], args[1], args[2], args[3]);
                    break;
                default:
                    break;
            }

            return ret;
        }
    }
}
