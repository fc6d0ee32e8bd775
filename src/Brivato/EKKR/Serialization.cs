using System;

namespace Brivato.EKKR
{
    /// <summary>
    /// Converts the text of one reply field into a value of ResultType.
    /// </summary>
    public interface ICustomConverter
    {
        Type ResultType { get; }
        object Convert(string s);
    }

    /// <summary>
    /// Names the ICustomConverter that reads values of the marked type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = false)]
    public class CustomConverterAttribute : Attribute
    {
        public Type Type { get; private set; }

        public CustomConverterAttribute(Type type)
        {
            Type = type;
        }
    }

    /// <summary>
    /// Marks the attributes that describe a field of a reply.
    /// </summary>
    public interface IFieldAttribute
    {
    }

    /// <summary>
    /// The command that asks for a reply type; a format template when the command takes
    /// parameters.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = false)]
    public class EkkrCommandAttribute : Attribute
    {
        public string Command { get; private set; }

        public EkkrCommandAttribute(string command)
        {
            Command = command;
        }
    }

    /// <summary>
    /// A reply type that also gives the raw reply text from its data offset on.
    /// </summary>
    public interface IEkkrAnswer
    {
        string EkkrAnswer { get; }
    }
}

namespace Brivato.EKKR.Data
{
}

namespace Brivato.EKKR.Processor
{
}

namespace Brivato.EKKR.Internal
{
}

namespace Brivato.SRPC
{
}
