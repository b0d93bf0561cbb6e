/*
 * Gives every reference object a Guid, created on first request and held in a weak table, so
 * repeated calls on one instance return the same Guid; null gives Guid.Empty.
 */
using System;
using Garnovia;

namespace xpulsar.Util
{
    public static class Extensions
    {
        public static Guid GetRefId<T>(this T obj) where T : class
        {
            if (obj == null) return default;
            return _ids.GetOrCreateValue(obj).Id;
        }

        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<object, RefId> _ids
            = new System.Runtime.CompilerServices.ConditionalWeakTable<object, RefId>();

        private class RefId
        {
            public Guid Id { get; } = Guid.NewGuid();
        }
    }
}
