// Stand-in for ReactiveUI.Fody's [Reactive], only so the code compiles where that package is not
// served. Nothing weaves it here, so marked properties raise no change notification; Windows builds
// use the real package, whose weaver makes them do so.
using System;

namespace ReactiveUI.Fody.Helpers
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class ReactiveAttribute : Attribute
    {
    }
}
