/*
 * Adds a GambleBase subclass with no members beyond an empty parameterless constructor.
 */
using Game.Core.Common;
using Game.Core.Net;
using Game.Scene;
using Game.Design.Row;
using Game.Play;

namespace Game.Gamble
{
    public class BRALENOGamble : GambleBase
    {
        #region Constructors

        public BRALENOGamble()
        {

        }
        #endregion
    }
}
