/*
 * Lazily builds one process-wide MEF composition container that exports the types in the executing
 * assembly deriving from ISharedViewModel, and hands out instances by type. Instance creates the
 * resolver under a lock on first access. GetInstance asks that container for the export, and
 * Dispose releases the container.
 */
using System;
using System.Reflection;
using System.Composition.Convention;
using System.Composition.Hosting;
using Xamarin.Essentials;
using Xamarin.Forms.Internals;

namespace RewardsApp
{
    [Preserve(AllMembers = true)]
    public sealed class DependencyResolver : IDependencyResolver, IDisposable
    {
        private static DependencyResolver resolver = null;
        private static readonly object padlock = new object();
        private bool disposed = false;

        public CompositionHost Container { get; private set; }

        public DependencyResolver()
        {
            var assembly = Assembly.GetExecutingAssembly();
            var conventions = new ConventionBuilder();

            // Shared makes the container return one instance per part rather than a new object on
            // each GetInstance call.
            conventions
                .ForTypesDerivedFrom<ISharedViewModel>()
                .Export()
                .Shared();

            Container = new ContainerConfiguration()
                 .WithAssembly(assembly, conventions)
                 .CreateContainer();
        }

        public T GetInstance<T>()
        {
            return Container.GetExport<T>();
        }

        public static DependencyResolver Instance
        {
            get
            {
                // The lock ensures that concurrent first calls build only one resolver.
                lock (padlock)
                {
                    if (resolver == null)
                    {
                        resolver = new DependencyResolver();
                    }

                    return resolver;
                }
            }
        }

        private void Dispose(bool disposing)
        {
            // Calls to Dispose after the first do nothing.
            if (!this.disposed && disposing)
            {
                if (this.Container != null)
                {
                    this.Container.Dispose();
                    this.Container = null;
                }

                this.disposed = true;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
        }
    }
}
