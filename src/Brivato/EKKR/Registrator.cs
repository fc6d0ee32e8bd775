using System;

namespace Brivato.EKKR
{
    /// <summary>
    /// A register reached through one Connection at a time; the console builds on it.
    /// </summary>
    public class Registrator
    {
        Connection connection;

        /// <summary>The current link to the register; null while none is open.</summary>
        public Connection Connection
        {
            get { return connection; }
            protected set
            {
                if (connection != null) {
                    connection.SendRequest -= OnRequest;
                    connection.CommandExecuted -= OnCommandExecuted;
                }
                connection = value;
                if (connection != null) {
                    connection.SendRequest += OnRequest;
                    connection.CommandExecuted += OnCommandExecuted;
                }
            }
        }

        /// <summary>Raised with each command's text before it is sent.</summary>
        public event Action<string> Request;

        /// <summary>Raised with each command and its whole reply, a failed one included.</summary>
        public event Action<string, ResponseMessageList> CommandExecuted;

        void OnRequest(string request)
        {
            Request?.Invoke(request);
        }

        void OnCommandExecuted(string request, ResponseMessageList response)
        {
            CommandExecuted?.Invoke(request, response);
        }

        public bool IsConnected
        {
            get { return connection != null && connection.IsConnected; }
        }

        /// <summary>
        /// A reply without DONE throws EkkrOperationErrorException; SOFTCOMMAN, a command the
        /// register does not know, throws EkkrNotSupportedException.
        /// </summary>
        public ResponseMessageList Command(string request)
        {
            var c = connection;
            if (c == null || !c.IsConnected)
                throw new EkkrConnectionException("Нет связи с ЭККР") { EkkrCommand = request };
            try {
                return c.Command(request);
            } catch (EkkrOperationErrorException e) when (e.Response != null && e.Response.ContainsMessage("SOFTCOMMAN")) {
                throw new EkkrNotSupportedException("ЭККР не поддерживает команду " + request, e);
            }
        }

        public ResponseMessageList Command(string format, params object[] parameters)
        {
            return Command(string.Format(format, parameters));
        }

        /// <summary>
        /// The text of the reply that starts with the command's 4-character code, after that code.
        /// </summary>
        public string GetAnswer(string request)
        {
            return Command(request).GetMessageStartsWith(request.Substring(0, 4)).Text.Substring(4);
        }
    }
}
