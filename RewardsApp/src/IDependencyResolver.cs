/*
 * A disposable lookup that hands out an instance of a requested type.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace RewardsApp
{
    [Preserve(AllMembers = true)]
    public interface IDependencyResolver : IDisposable
    {
        T GetInstance<T>();
    }
}
