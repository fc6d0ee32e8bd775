using System;
using System.Linq;

namespace Brivato.EKKR
{
    /// <summary>Базовый класс ошибок обмена с ЭККР</summary>
    public class EkkrException : Exception
    {
        public EkkrException(string message = null, Exception inner = null)
            : base(message ?? inner?.Message ?? "Ошибка ЭККР", inner)
        {
        }
    }

    /// <summary>Нет связи с ЭККР или ошибка в канале связи</summary>
    public class EkkrConnectionException : EkkrException
    {
        public string EkkrCommand { get; set; }

        public EkkrConnectionException(string message, Exception inner = null)
            : base(message, inner)
        {
        }
    }

    public class EkkrConnectionLostException : EkkrConnectionException
    {
        public EkkrConnectionLostException()
            : base("Связь с ЭККР потеряна")
        {
        }
    }

    public class EkkrCrcException : EkkrConnectionException
    {
        public EkkrCrcException()
            : base("Ошибка контрольной суммы в ответе ЭККР")
        {
        }
    }

    /// <summary>
    /// Команда выполнена с ошибкой: в ответе нет DONE. Response holds the reply, null when the
    /// reply could not be read.
    /// </summary>
    public class EkkrOperationErrorException : EkkrException
    {
        public string Request { get; private set; }
        public ResponseMessageList Response { get; private set; }

        public EkkrOperationErrorException(string message)
            : base(message)
        {
        }

        public EkkrOperationErrorException(string request, ResponseMessageList response)
            : base("Ошибка выполнения команды {0}: {1}".FormatWith(request,
                response.Errors.Any() ? string.Join(", ", response.Errors) : response.ToString()))
        {
            Request = request;
            Response = response;
        }
    }

    public class EkkrOperationTimeoutException : EkkrException
    {
        public EkkrOperationTimeoutException(string message = "ЭККР не ответил вовремя", Exception inner = null)
            : base(message, inner)
        {
        }
    }

    public class EkkrOperationBadPasswordException : EkkrException
    {
        public EkkrOperationBadPasswordException()
            : base("Недопустимый пароль")
        {
        }
    }

    public class EkkrNotSupportedException : EkkrException
    {
        public EkkrNotSupportedException(string message = "Операция не поддерживается этим ЭККР", Exception inner = null)
            : base(message, inner)
        {
        }
    }

    /// <summary>
    /// Thrown by an event handler to get out of the connection's catch-all around its events.
    /// </summary>
    public class DebugException : Exception
    {
        public DebugException(Exception inner)
            : base(inner?.Message, inner)
        {
        }
    }
}
