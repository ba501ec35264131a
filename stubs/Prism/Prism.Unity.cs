// Stand-in for Prism's Prism.Unity library (not served by the package registry): only the members the plug-in uses.
using Unity;

namespace Prism.Unity
{
    /// <summary>Extensions of the Unity container that <c>using Prism.Unity;</c> brings.</summary>
    public static class PrismUnityExtensions
    {
        /// <summary>Returns the instance registered for the type, or the type's default when none is registered.</summary>
        /// <typeparam name="T">type asked for</typeparam>
        /// <param name="container">the container</param>
        /// <returns>the registered instance, or default(T)</returns>
        public static T TryResolve<T>(this IUnityContainer container)
        {
            return container.IsRegistered<T>() ? container.Resolve<T>() : default(T);
        }
    }
}
