/*
 * Ignores every dispatch-to-home-app request and always reports that it was not handled.
 */
using System.Collections.Generic;

namespace xpulsar.Navigation
{
    public class DummyDispatchToHomeAppHandler : IDispatchToHomeAppHandler
    {
        public bool HandleDispatchToHomeApp(IDictionary<string, object> parameters)
        {
            return false;
        }
    }
}
