/*
 * Adds single marks and begin and end spans to a debug trace.
 */
namespace xpulsar
{
    public interface IDebugTrace
    {
        void TraceMark(string traceMessage);
        void TraceBegin(string traceMessage);
        void TraceEnd();
    }
}
