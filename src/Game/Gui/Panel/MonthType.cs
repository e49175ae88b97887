namespace Game.Gui.Panel
{
    public enum MonthType
    {
        /// <summary>
        /// The dayLeft a month card holds until the server sends it (MonthCakeData).
        /// </summary>
        MaxDays = 0xffff,
    }
}
