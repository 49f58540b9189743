using Autofac;
using System;

namespace Common.ServiceLocator
{
    public static class AutofacLocator
    {
        private static Lazy<IContainer> _container;

        public static IContainer Current
        {
            // Returns null until SetLocatorProvider has been called.
            get { return _container?.Value; }
        }

        public static void SetLocatorProvider(Func<IContainer> container)
        {
            _container = new Lazy<IContainer>(container);
        }

        public static T ResolveScope<T>(this IContainer container)
        {
            // The scope outlives the call, so a disposable service it created stays usable; it is
            // disposed with the container.
            var scope = container.BeginLifetimeScope();
            container.Disposer.AddInstanceForDisposal(scope);
            return scope.Resolve<T>();
        }
    }
}
