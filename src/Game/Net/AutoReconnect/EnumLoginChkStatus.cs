namespace Game.Net.AutoReconnect
{
    /// <summary>
    /// Login ack codes after which a reconnect is tried again.
    /// </summary>
    public enum EnumLoginChkStatus
    {
        ok,
        bad_atitude,
        pwd_err,
        acc_dismatch,
        version_old
    }
}
