namespace Game.Net.NetCmd
{
    /// <summary>
    /// Failure codes of the login ack (REQ_TYPE_LOGIN_ACK valueA).
    /// </summary>
    public enum REQ_RESPONSE_CONDITION
    {
        FAIL = 1,
        AUTHOCODE_RESULT_FAIL = 2,
        DUPLICATE = 3,
        SUCCEEDBUTACCONIT = 4,
        APPVERSION_RESULT_FAIL = 5,
        RESULT_LOCK_ACC_FAIL = 12,
        ACCOUNT_NOT_EXIT = 14,
    }
}
