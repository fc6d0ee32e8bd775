/*
 * Adapts a typed string converter to the untyped ICustomConverter interface, so callers get an
 * object result plus its ResultType.
 */
using System;

namespace Brivato.EKKR
{
    public abstract class CustomConverter<TargetType> : ICustomConverter
    {
        protected abstract TargetType Convert( string s );

        public Type ResultType
        {
            get
            {
                return typeof( TargetType );
            }
        }

        object ICustomConverter.Convert( string s )
        {
            return Convert( s );
        }
    }
}
