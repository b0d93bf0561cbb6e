// Stand-in for AlphaChiTech.Virtualization: how change events reach the UI thread, and the periodic page reclaiming.
using System;
using System.Collections.Generic;

namespace AlphaChiTech.Virtualization
{
    public class VirtualizationManager
    {
        public static VirtualizationManager Instance { get; } = new VirtualizationManager();

        /// <summary>True once the app has said how to run an action on the UI thread.</summary>
        public static bool IsInitialized => Instance.UIThreadExcecuteAction != null;

        readonly List<WeakReference<IPageKeeper>> _keepers = new List<WeakReference<IPageKeeper>>();

        public Action<Action> UIThreadExcecuteAction { get; set; }

        /// <summary>Lets each paged source drop the pages over its limits; the app calls it every second.</summary>
        public void ProcessActions()
        {
            var keepers = new List<IPageKeeper>();
            lock (_keepers) {
                _keepers.RemoveAll(k => !k.TryGetTarget(out _));
                foreach (var keeper in _keepers)
                    if (keeper.TryGetTarget(out IPageKeeper target))
                        keepers.Add(target);
            }
            foreach (var keeper in keepers)
                keeper.ReclaimPages();
        }

        internal void Register(IPageKeeper keeper)
        {
            lock (_keepers)
                _keepers.Add(new WeakReference<IPageKeeper>(keeper));
        }

        /// <summary>Runs the action through UIThreadExcecuteAction, or at once before it is set.</summary>
        internal void RunOnUIThread(Action action)
        {
            var run = UIThreadExcecuteAction;
            if (run != null)
                run(action);
            else
                action();
        }
    }
}
