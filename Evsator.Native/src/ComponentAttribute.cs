/*
 * Marks a class for registration by ContainerExtensions. It names the service type to register the
 * class as, which is the class itself when omitted, and the class's lifetime.
 */
using System;

namespace Evsator.Native
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class ComponentAttribute : Attribute
    {
        public ComponentAttribute()
        {
        }

        public ComponentAttribute(Type registerAs)
        {
            RegisterAs = registerAs;
        }

        public Type RegisterAs { get; private set; }

        public ComponentLifetime Lifetime { get; set; }
    }
}
