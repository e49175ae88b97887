/*
 * An exception whose message is chosen by its numeric code. Code 1 gives a fixed nickname message,
 * code 2 formats its first argument into an enter-proc message, and any other code gives an empty
 * string.
 */
using Game.Core.Common;

namespace Game.Login
{
    //-----------------------------------------------------------------------
    public class LoginException : ExceptionBase
    {
        //-------------------------------------------------------------------
        public LoginException(int no, params object[] args)
            : base(no, args)
        { }

        //-------------------------------------------------------------------
        protected override string ToMessage(int no, params object[] args)
        {
            string message = string.Empty;
            switch (no)
            {
                case 1:
                    message = string.Format("player not nick name");
                    break;
                case 2:
                    // Code 2 needs at least one argument; with none, args[0] throws
                    // IndexOutOfRangeException.
                    message = string.Format("enter proc({0}) fail", args[0]);
                    break;
                default:
                    break;
            }
            return message;
        }
        //-------------------------------------------------------------------
    }
}
