namespace Game.Scene.SubScene
{
    /// <summary>
    /// Failures of the account naming log-in, as WebManager reports them to ShowSysMsg.
    /// </summary>
    public enum WebLoginErrorCode
    {
        AccPwdError = 1,
        ServerError = 2,
        Exception = 3,
    }
}
