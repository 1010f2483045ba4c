/*
 * Names how long a registered component lives: per dependency, single, per lifetime scope or per
 * request.
 */
namespace Evsator.Native
{
    public enum ComponentLifetime
    {
        InstancePerDependency,
        SingleInstance,
        InstancePerLifetime,
        InstancePerRequest
    }
}
