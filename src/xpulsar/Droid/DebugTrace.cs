/*
 * Registers a do-nothing trace service for Android: every trace call returns immediately and
 * records nothing.
 */
[assembly: Xamarin.Forms.Dependency(typeof(xpulsar.Droid.DebugTrace))]
namespace xpulsar.Droid
{
    public class DebugTrace : IDebugTrace
    {
        public void TraceMark(string traceMessage)
        {
        }

        public void TraceBegin(string traceMessage)
        {
        }

        public void TraceEnd()
        {
        }
    }
}
