using Game.Core.Event;

namespace Game.Gui.Panel
{
    /// <summary>
    /// 押注按鈕事件
    /// </summary>
    public sealed class PanelBetEvent : EventBase
    {
        /// <summary>
        /// 當有送指變數(_value)時
        /// </summary>
        /// <param name="value"></param>
        public PanelBetEvent(object value)
        {
            // Stores whatever the sender passes, including null; Value hands back the same
            // reference.
            _value = value;
        }

        /// <summary>
        /// 當沒有任何變數時
        /// </summary>
        public PanelBetEvent()
        {

        }

        /// <summary>
        /// Stays null when the parameterless constructor is used, so readers of Value must allow
        /// for null.
        /// </summary>
        private object _value;

        /// <summary>
        /// 送值可用
        /// </summary>
        public object Value
        {
            get
            {
                return _value;
            }
        }
    }
}
