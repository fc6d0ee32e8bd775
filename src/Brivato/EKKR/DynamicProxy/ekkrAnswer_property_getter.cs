/*
 * Exposes the getter MethodInfo of IEkkrAnswer.EkkrAnswer together with one shared
 * Iproperty_getter instance, whose GetValue returns the part of a response string that starts at a
 * given offset. The static constructor builds both from an expression lambda, so the property is
 * referenced by code rather than by a name string.
 */
using System.Linq.Expressions;
using System.Reflection;

namespace Brivato.EKKR.DynamicProxy
{
    class ekkrAnswer_property_getter : Iproperty_getter
    {
        public static MethodInfo MethodInfo { get; private set; }
        public static Iproperty_getter Getter { get; private set; }

        static ekkrAnswer_property_getter()
        {
            Expression<System.Func<IEkkrAnswer, string>> lambda = _ => _.EkkrAnswer;
            MethodInfo = lambda.GetPropertyInfo().GetGetMethod();
            Getter = new ekkrAnswer_property_getter();
        }

        ekkrAnswer_property_getter() { }

        public object GetValue(string response, int data_offset)
        {
            // Substring throws ArgumentOutOfRangeException for a negative offset or one past the
            // end; an offset equal to the length gives an empty string.
            return response.Substring(data_offset);
        }
    }
}
