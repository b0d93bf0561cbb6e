namespace xpulsar.ListViewPerformance
{
    /// <summary>
    /// Marks a command builder; CommandBuildersModule registers every ICommandBuilder it finds in
    /// the assembly.
    /// </summary>
    public interface ICommandBuilder
    {
    }
}
