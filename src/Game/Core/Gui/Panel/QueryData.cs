/*
 * Callers fill an instance through the setters, which cast each SysMsgID to int and store it with
 * its callback. A later call for the same slot overwrites the earlier one, and nothing is checked
 * or required, so any slot left unset keeps id 0 and a null callback.
 */
using System;
using Game.Common;

namespace Game.Core.Gui.Panel
{
    /// <summary>
    /// What one system message dialog shows: its content, its buttons with their callbacks, and
    /// an optional timed close.
    /// </summary>
    public class QueryData
    {
        public QueryEntering EnteringNum = QueryEntering.Normal;
        public int ContentID;
        public object[] ContentArgs;
        public string msgString = string.Empty;
        public int LeftBtnStrID;
        public int MiddleBtnStrID;
        public int RightBtnStrID;
        public Action LeftBtnCb;
        public Action MiddleBtnCb;
        public Action RightBtnCb;
        public Action CloseCb;
        public float DelayTime;
        public Action DelayCb;

        /// <summary>
        /// With no extra arguments, contentArgs is an empty array rather than null, and the array
        /// given is stored as it is.
        /// </summary>
        public void SetContent(SysMsgID contentID, params object[] contentArgs)
        {
            ContentID = (int)contentID;
            ContentArgs = contentArgs;
        }

        public void SetLeftBtn(SysMsgID strID, Action cb)
        {
            LeftBtnStrID = (int)strID;
            LeftBtnCb = cb;
        }

        public void SetMiddleBtn(SysMsgID strID, Action cb)
        {
            MiddleBtnStrID = (int)strID;
            MiddleBtnCb = cb;
        }

        /// <summary>
        /// Changes only the callback, so MiddleBtnStrID keeps whatever id an earlier call set, or 0
        /// if none did.
        /// </summary>
        public void SetMiddleBtn(Action cb)
        {
            MiddleBtnCb = cb;
        }

        public void SetRightBtn(SysMsgID strID, Action cb)
        {
            RightBtnStrID = (int)strID;
            RightBtnCb = cb;
        }

        public void SetCloseCb(Action cb)
        {
            CloseCb = cb;
        }

        public void SetDelay(float time, Action cb)
        {
            DelayTime = time;
            DelayCb = cb;
        }
    }
}
