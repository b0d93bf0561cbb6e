namespace xpulsar.ListViewPerformance
{
    /// <summary>
    /// Marks an action class; ActionsModule registers every IAction it finds in the assembly.
    /// </summary>
    public interface IAction
    {
    }
}
