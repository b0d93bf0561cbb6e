/*
 * Lets a handler take a dispatch-to-home request with parameters and report whether it handled it.
 */
using System.Collections.Generic;

namespace xpulsar.Navigation
{
    public interface IDispatchToHomeAppHandler
    {
        bool HandleDispatchToHomeApp(IDictionary<string, object> parameters);
    }
}
