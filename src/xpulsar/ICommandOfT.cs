using System.Windows.Input;

namespace xpulsar
{
    /// <summary>
    /// A command whose parameter is of type T, as ExtendedCommand&lt;T&gt; implements it.
    /// </summary>
    public interface ICommand<in T> : ICommand
    {
    }
}
