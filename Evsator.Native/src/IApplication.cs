/*
 * Resolves components by type or by registered name, optionally passing Autofac parameters.
 */
using Autofac.Core;

namespace Evsator.Native
{
    public interface IApplication
    {
        T Resolve<T>();
        T ResolveNamed<T>(string name);
        T ResolveNamed<T>(string name, params Parameter[] parameters);
    }
}
