/*
 * Ack texts of the web front end's replies, kept as string constants so each text has one
 * spelling.
 */
namespace Game.Web
{
    public static class WebAckDefine
    {
        public const string ACK = "ack";
        public const string ACK_ACC_ERR = "acc_error";
        public const string ACK_BIND_ERR = "bind_error";
        public const string ACK_ENCRYPT_ERR = "encrypt_err";
        public const string ACK_MAINTEN = "maintenance";
        public const string ACK_OK = "ok";
        public const string ACK_UPDATAE = "update";
    }
}
