namespace Game.Option.Mail
{
    /// <summary>
    /// Index of a button in the list a MailSample hands to its callback.
    /// </summary>
    public enum MailSampleEvent
    {
        BtnYes = 0,
        BtnNo = 1,
    }
}
