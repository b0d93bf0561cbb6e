/*
 * Keeps a per-observer record of Xamarin.Forms MessagingCenter subscriptions so that they can
 * later be removed by message id or all at once for a sender type. Both Subscribe overloads record
 * the message id under the observer and the sender type T, then register with MessagingCenter. The
 * Unsubscribe overloads drop that id and prune empty levels. The UnsubscribeAll overloads replay
 * every recorded id for T into MessagingCenter.Unsubscribe. The argument type A is never recorded,
 * so one- and two-argument subscriptions for the same T share a single set of ids.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace xpulsar
{
    public static class MessageObserverExtension
    {
        /// <summary>
        /// Maps observer to sender type to message ids. The dictionary holds each observer as a key
        /// until its last type entry is pruned, so the observer stays referenced while it has
        /// tracked subscriptions.
        /// </summary>
        static volatile Dictionary<IMessageObserver, Dictionary<Type, HashSet<string>>> _subscriptionCache;

        /// <summary>
        /// Created lazily on first access; every method below goes through this property rather
        /// than the field.
        /// </summary>
        static Dictionary<IMessageObserver, Dictionary<Type, HashSet<string>>> subscriptionCache
        {
            get
            {
                if (_subscriptionCache == null)
                    _subscriptionCache = new Dictionary<IMessageObserver, Dictionary<Type, HashSet<string>>>();

                return _subscriptionCache;
            }
        }

        /// <summary>
        /// Records the subscription before handing it to MessagingCenter, keyed by typeof(T) only,
        /// so a later UnsubscribeAll&lt;T, A&gt; can find it.
        /// </summary>
        public static void Subscribe<T, A>(this IMessageObserver obj, string messageId, Action<T, A> callback) where T : class
        {
            Dictionary<Type, HashSet<string>> typedSubscriptions;
            if (!subscriptionCache.TryGetValue(obj, out typedSubscriptions))
            {
                typedSubscriptions = new Dictionary<Type, HashSet<string>>();
                subscriptionCache.Add(obj, typedSubscriptions);
            }

            // With a null or empty id the observer entry is still created above, but nothing is
            // recorded or registered.
            if (!string.IsNullOrEmpty(messageId))
            {
                HashSet<string> messageSubscriptions;
                if (!typedSubscriptions.TryGetValue(typeof(T), out messageSubscriptions))
                {
                    messageSubscriptions = new HashSet<string>();
                    typedSubscriptions[typeof(T)] = messageSubscriptions;
                }

                // HashSet ignores a repeated id, so subscribing twice to "Saved" for the same T
                // leaves one recorded entry, while MessagingCenter still receives both calls.
                messageSubscriptions.Add(messageId);
                MessagingCenter.Subscribe<T, A>(obj, messageId, callback);
            }
        }

        /// <summary>
        /// Same bookkeeping as the two-argument overload, writing into the same per-type set.
        /// </summary>
        public static void Subscribe<T>(this IMessageObserver obj, string messageId, Action<T> callback) where T : class
        {
            Dictionary<Type, HashSet<string>> typedSubscriptions;
            if (!subscriptionCache.TryGetValue(obj, out typedSubscriptions))
            {
                typedSubscriptions = new Dictionary<Type, HashSet<string>>();
                subscriptionCache.Add(obj, typedSubscriptions);
            }

            if (!string.IsNullOrEmpty(messageId))
            {
                HashSet<string> messageSubscriptions;
                if (!typedSubscriptions.TryGetValue(typeof(T), out messageSubscriptions))
                {
                    messageSubscriptions = new HashSet<string>();
                    typedSubscriptions[typeof(T)] = messageSubscriptions;
                }

                messageSubscriptions.Add(messageId);
                MessagingCenter.Subscribe<T>(obj, messageId, callback);
            }
        }

        /// <summary>
        /// Returns without calling MessagingCenter when the observer has no recorded subscriptions
        /// at all.
        /// </summary>
        public static void Unsubscribe<T, A>(this IMessageObserver obj, string messageId) where T : class
        {
            Dictionary<Type, HashSet<string>> typedSubscriptions;
            if (!subscriptionCache.TryGetValue(obj, out typedSubscriptions)) return;

            if (!string.IsNullOrEmpty(messageId))
            {
                HashSet<string> messageSubscriptions;
                if (typedSubscriptions.TryGetValue(typeof(T), out messageSubscriptions))
                {
                    messageSubscriptions.Remove(messageId);
                    // Pruning cascades: an emptied id set removes the type entry, and an emptied
                    // type map removes the observer, so later lookups for it miss cleanly.
                    if (messageSubscriptions.Count == 0)
                    {
                        typedSubscriptions.Remove(typeof(T));
                        if (typedSubscriptions.Count == 0)
                            subscriptionCache.Remove(obj);
                    }
                }

                // Forwarded even when the id was not in the recorded set, as long as the observer
                // has an entry.
                MessagingCenter.Unsubscribe<T, A>(obj, messageId);
            }
        }

        public static void Unsubscribe<T>(this IMessageObserver obj, string messageId) where T : class
        {
            Dictionary<Type, HashSet<string>> typedSubscriptions;
            if (!subscriptionCache.TryGetValue(obj, out typedSubscriptions)) return;

            if (!string.IsNullOrEmpty(messageId))
            {
                HashSet<string> messageSubscriptions;
                if (typedSubscriptions.TryGetValue(typeof(T), out messageSubscriptions))
                {
                    messageSubscriptions.Remove(messageId);
                    if (messageSubscriptions.Count == 0)
                    {
                        typedSubscriptions.Remove(typeof(T));
                        if (typedSubscriptions.Count == 0)
                            subscriptionCache.Remove(obj);
                    }
                }

                MessagingCenter.Unsubscribe<T>(obj, messageId);
            }
        }

        /// <summary>
        /// Unsubscribes every id recorded for T using argument type A, including ids that were
        /// subscribed through the one-argument overload.
        /// </summary>
        public static void UnsubscribeAll<T, A>(this IMessageObserver obj) where T : class
        {
            Dictionary<Type, HashSet<string>> typedSubscriptions;
            if (!subscriptionCache.TryGetValue(obj, out typedSubscriptions)) return;

            HashSet<string> messageSubscriptions;
            if (typedSubscriptions.TryGetValue(typeof(T), out messageSubscriptions))
            {
                // The set is only read here and is removed afterwards, so enumeration does not see
                // it change.
                foreach (var messageId in messageSubscriptions)
                    MessagingCenter.Unsubscribe<T, A>(obj, messageId);

                typedSubscriptions.Remove(typeof(T));
                if (typedSubscriptions.Count == 0)
                    subscriptionCache.Remove(obj);
            }
        }

        /// <summary>
        /// One-argument counterpart of the method above, with the same pruning of the type and
        /// observer entries.
        /// </summary>
        public static void UnsubscribeAll<T>(this IMessageObserver obj) where T : class
        {
            Dictionary<Type, HashSet<string>> typedSubscriptions;
            if (!subscriptionCache.TryGetValue(obj, out typedSubscriptions)) return;

            HashSet<string> messageSubscriptions;
            if (typedSubscriptions.TryGetValue(typeof(T), out messageSubscriptions))
            {
                foreach (var messageId in messageSubscriptions)
                    MessagingCenter.Unsubscribe<T>(obj, messageId);

                typedSubscriptions.Remove(typeof(T));
                if (typedSubscriptions.Count == 0)
                    subscriptionCache.Remove(obj);
            }
        }
    }
}
