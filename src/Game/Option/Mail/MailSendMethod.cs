namespace Game.Option.Mail
{
    /// <summary>
    /// The player's reply to a mail, sent to the server with the mail id.
    /// </summary>
    public enum MailSendMethod
    {
        REJECT = 0,
        ACCPT = 1,
    }
}
