/*
 * Collects the replies received for one command and answers questions about them. It reports
 * whether a given text or prefix occurs, which replies are errors or informational per the
 * known-response table, and whether the command succeeded, meaning a DONE reply is present.
 * ThrowIfUnsuccessful turns a missing DONE into an exception that carries the request and this
 * list. GetMessageStartsWith throws when no reply has the prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brivato.EKKR
{
    /// <summary>
    /// Both attributes make the debugger step over this class's code.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Diagnostics.DebuggerNonUserCode]
    public class ResponseMessageList : IEnumerable<ResponseMessage>
    { 
        public bool ContainsMessage(string msg) {
            return messages.Any(m => m.Text == msg);
        }

        /// <param name="msg">сообщение начинающееся с.</param>
        public bool ContainsMessageStartsWith(string msg) {
            return messages.Any(m => m.Text.StartsWith(msg));
        }

        /// <summary>
        /// A deferred query: it re-reads the current list on each enumeration and skips replies
        /// without a payload.
        /// </summary>
        public IEnumerable<byte[]> xdata {
            get {
                return from m in messages
                       where m.xdata != null
                       select m.xdata;
            }
        }

        /// <summary>
        /// Each reply is wrapped in braces using its own ToString, so errors carry their
        /// description, e.g. {SOFTPARAM (Неверный параметр команды)}{DONE}.
        /// </summary>
        public override string ToString()
        {
            if (Count == 0)
                return "(нет данных)";

            string s = "";
            foreach (var m in this)
                s += string.Format("{{{0}}}", m);
            return s;
        }

        /// <summary>
        /// Errors and Info return new lists, so later Add calls do not change lists already handed
        /// out.
        /// </summary>
        public IList<ResponseMessage> Errors {
            get {
                var errors = from msg in messages
                             where msg.IsError
                             select msg;

                return errors.ToList();
            }
        }

        public IList<ResponseMessage> Info {
            get {
                var _info = from msg in messages
                            where WellKnownResponses.IsInfo(msg.Text)
                            select msg;

                return _info.ToList();
            }
        }

        /// <summary>
        /// Извлекает сообщение (например ответ DONE), начинающесяс с заданного префикса
        /// </summary>
        public ResponseMessage GetMessageStartsWith(string msg)
        {
            // The first match wins; when no reply matches, the absence is reported as
            // EkkrConnectionException.
            var res = messages.FirstOrDefault(m => m.Text.StartsWith(msg));
            if (res != null) return res;
            throw new EkkrConnectionException("Ответ ЭККР не содержит сообщения " + msg);
        }

        readonly List<ResponseMessage> messages = new List<ResponseMessage>();

        public void Add(ResponseMessage msg)
        {
            messages.Add(msg);
        }

        public void Add(string msg) {
            messages.Add(new ResponseMessage(msg));
        }

        public int Count { get { return messages.Count; } }

        public bool IsSuccessful
        {
            // Uses the overloaded ==, so any reply whose Text is exactly DONE counts as success.
            get { return messages.Any(a => a == ResponseMessage.DONE); }
        }

        public IEnumerator<ResponseMessage> GetEnumerator() { return messages.GetEnumerator(); }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return messages.GetEnumerator(); }

        [System.Diagnostics.DebuggerStepThrough, System.Diagnostics.DebuggerNonUserCode()]
        public void ThrowIfUnsuccessful(string request)
        {
            if (!IsSuccessful)
                throw new EkkrOperationErrorException(request, this);
        }
    }
}
