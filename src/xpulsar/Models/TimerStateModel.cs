/*
 * Pairs an integer counter with a System.Threading.Timer as public mutable state.
 */
using System.Threading;
namespace xpulsar.Models
{
    public class TimerStateModel
    {
        public int counter;
        public Timer t;
    }
}
