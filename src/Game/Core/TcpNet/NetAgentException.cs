/*
 * Turns a NetAgent error code and its positional arguments into a readable message. The
 * constructor hands both to ExceptionBase, and the ToMessage override maps each code to its own
 * format string. Each code expects the arguments listed beside it in the enum.
 */
namespace Game.Core.TcpNet
{
    using Game.Core.Common;

    /// <summary>
    /// The values skip 5, and ToMessage matches on these exact numbers, so adding a code means
    /// adding a case there too.
    /// </summary>
    public enum NETAGENT_EXCEPTION_DEFINE
    {
        NETAGENT_EXCEPTION_CONNECT_FAILURE = 1,          //连接目标主机失败  args : ip    port
        NETAGENT_EXCEPTION_UNKNOWN_MAINCMD = 2,          //未注册接收函数的主命令  args : prt
        NETAGENT_EXCEPTION_CB_DUPLICATE = 3,             //回调函数重复  args : type
        NETAGENT_EXCEPTION_UNKNOWN_SUBTYPE = 4,          //未知协议子类型  args : type    arg0    arg1
        NETAGENT_EXCEPTION_UNKNOWN_SUBCMD = 6,           //未注册接收函数的子命令  args : type
    }

    public class NetAgentException : ExceptionBase
    {
        public NetAgentException(int no, params object[] args) : base(no, args) { }

        /// <summary>
        /// Arguments are read by position, so passing too few for a code throws
        /// IndexOutOfRangeException; a code with no case yields an empty message.
        /// </summary>
        protected override string ToMessage(int no, params object[] args)
        {
            string resultMsg = string.Empty;
            switch (no)
            {
                case (int)NETAGENT_EXCEPTION_DEFINE.NETAGENT_EXCEPTION_CONNECT_FAILURE:
                    // Expects host first and port second, in the order NetAgent.Connect passes
                    // them.
                    resultMsg = string.Format("ip({0}:{1})connect failure, target reject connent", args[0], args[1]);
                    break;
                case (int)NETAGENT_EXCEPTION_DEFINE.NETAGENT_EXCEPTION_UNKNOWN_MAINCMD:
                    resultMsg = string.Format("unknown MainCmd PRT type({0}) unregister recvd fun", args[0]);
                    break;
                case (int)NETAGENT_EXCEPTION_DEFINE.NETAGENT_EXCEPTION_CB_DUPLICATE:
                    resultMsg = string.Format("net cb fun duplicate , type is ({0})", args[0]);
                    break;
                case (int)NETAGENT_EXCEPTION_DEFINE.NETAGENT_EXCEPTION_UNKNOWN_SUBTYPE:
                    resultMsg = string.Format("unknown protocol sub type ({0}), args[0]={1}, args[1]= {2}", args[0], args[1], args[2]);
                    break;
                case (int)NETAGENT_EXCEPTION_DEFINE.NETAGENT_EXCEPTION_UNKNOWN_SUBCMD:
                    resultMsg = string.Format("unknown SubCmd require type({0})unregister recvd fun", args[0]);
                    break;
            }
            return resultMsg;
        }
    }
}
