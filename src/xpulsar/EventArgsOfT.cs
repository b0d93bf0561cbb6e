using System;

namespace xpulsar
{
    /// <summary>
    /// Event arguments that carry one value, such as the Uri a web view navigates to.
    /// </summary>
    public class EventArgs<T> : EventArgs
    {
        public EventArgs(T arg)
        {
            Arg = arg;
        }

        public T Arg { get; }
    }
}
