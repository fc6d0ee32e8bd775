using System.ServiceModel;

namespace Helpers
{
    /// <summary>
    /// Обобщенное сообщение с дополнительными заголовками
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [MessageContract]
    public struct GenericMessage<T>
    {
        /// <summary>
        /// Обертываемое значение, доступ к которому осуществляется неявно
        /// </summary>
        [MessageHeader]
        public T Value { get; set; }
        /// <summary>
        /// Преобразует T в GenericType
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public static implicit operator GenericMessage<T>(T t)
        {
            // The value travels as a message header, not in the message body.
            return new GenericMessage<T>() { Value = t };
        }
        /// <summary>
        /// Преобразует T в GenericType
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public static implicit operator T(GenericMessage<T> v)
        {
            // A default message converts to default(T).
            return v.Value;
        }
    }
}
