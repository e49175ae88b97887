using UnityEngine;

namespace Game.Conf
{
    /// <summary>
    /// The web platform the game links to: its game id and secret, its token and login pages,
    /// and how many seconds must pass between two links.
    /// </summary>
    public class ConfigPlatform : ScriptableObject
    {
        public int GameID;
        public string Client_Secret = string.Empty;
        public string GetTokenApi = string.Empty;
        public string PlatformLoginUrl = string.Empty;
        public float LinkInterval;
    }
}
