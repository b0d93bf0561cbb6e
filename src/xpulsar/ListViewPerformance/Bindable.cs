namespace xpulsar.ListViewPerformance
{
    /// <summary>
    /// Base of the presentation objects and view models: an ObservableObject seen through IBindable.
    /// </summary>
    public class Bindable : ObservableObject, IBindable
    {
    }
}
