/*
 * Base for numbered game exceptions. The constructor builds the text once through the subclass's
 * ToMessage; if that throws, it logs the exception and keeps an empty text. Message prefixes the
 * number in hexadecimal.
 */
using System;

namespace Game.Core.Common
{
    public abstract class ExceptionBase : System.Exception
    {
        public ExceptionBase(int no, params object[] args)
        {
            string message = string.Empty;
            try
            {
                message = this.ToMessage(no, args);
            }
            catch (Exception ex)
            {
                TitanUtil.Log.Error("{0}", ex.ToString());
            }
            finally
            {
                this._no = no;
                this._message = message;
            }
        }

        private int _no;
        public int No
        {
            get { return this._no; }
        }

        private string _message;
        public override string Message
        {
            // The number is padded to four hex digits, so number 18 with text "x" gives "(0x0012)
            // x".
            get { return string.Format("(0x{0:X4}) {1}", this._no, this._message); }
        }

        protected abstract string ToMessage(int no, params object[] args);
    }

}
