/*
 * Wraps one text reply from the device, optionally with a binary payload, and classifies it as an
 * error through the table of known responses. Equality, hashing and the == operator compare only
 * Text. So the shared READY, SOFTBLOCK, WAIT and DONE instances match any reply with the same
 * text, and Equals also matches a plain string.
 */
using System;

namespace Brivato.EKKR
{
    public class ResponseMessage : Message
    {
        public string Text { get; private set; }
        /// <summary>
        /// Extra binary data carried with the reply; null when the constructor got none.
        /// </summary>
        public byte[] xdata { get; private set; }
        public bool IsError { get { return WellKnownResponses.IsError(this.Text); } }

        public ResponseMessage(string text, byte[] xdata = null) {
            this.Text = text;
            this.xdata = xdata;
        }

        public override string ToString()
        {
            if (IsError) 
                return string.Format("{0} ({1})", Text, WellKnownResponses.GetDescription(Text));
            else
                return Text;
        }

        /// <summary>
        /// For an error, the two flags pick the parts to show. Both flags give "TEXT
        /// (description)", and one flag gives that part alone. Neither flag gives an empty string,
        /// because concatenating two nulls yields "". Non-error replies always return Text.
        /// </summary>
        internal string ToString(bool showErrorResponse, bool ShowErrorDescription) {
            if (IsError) {
                string response = showErrorResponse ? Text : null;
                string description = ShowErrorDescription ? WellKnownResponses.GetDescription(Text) : null;
                
                if (showErrorResponse && ShowErrorDescription)
                    return string.Format("{0} ({1})", response, description);
                else
                    return response + description;
            }
            else
                return Text;
        }

        public static readonly ResponseMessage READY = new ResponseMessage("READY");
        public static readonly ResponseMessage SOFTBLOCK = new ResponseMessage("SOFTBLOCK");
        public static readonly ResponseMessage WAIT = new ResponseMessage("WAIT");
        public static readonly ResponseMessage DONE = new ResponseMessage("DONE");

        public override bool Equals(object obj)
        {
            if (obj is ResponseMessage)
                return Text == ((ResponseMessage)obj).Text;
            else
                return (obj is string) && Text == (string)obj;

        }
        public override int GetHashCode()
        {
            return Text.GetHashCode();
        }

        //x.Equals(null) - returns false;
        //null.Equals(x) - NullReferenceException
        /// <summary>
        /// Приводит к правильному срабатыванию условий when A==null || B==null, аналогично string.
        /// </summary>
        public static bool operator ==(ResponseMessage A, ResponseMessage B)
        {
            // object.Equals returns true for two nulls or the same instance, and otherwise defers
            // to the overridden Equals, which compares Text.
            if (object.Equals(A, B)) return true; //null,null

            if (object.Equals(A, null) || object.Equals(B, null)) return false;

            return A.Text == B.Text;
        }
        public static bool operator !=(ResponseMessage A, ResponseMessage B)
        {
            return !(A == B);
        }
    }
}
