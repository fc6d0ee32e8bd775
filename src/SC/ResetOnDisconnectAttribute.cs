/*
 * Marker attribute without members, allowed only on properties and fields.
 */
using System;

namespace SC
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    class ResetOnDisconnectAttribute : Attribute
    {
    }
}
