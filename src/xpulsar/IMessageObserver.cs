namespace xpulsar
{
    /// <summary>
    /// Marks an object that subscribes to MessagingCenter messages through the Subscribe and
    /// Unsubscribe extensions in MessageObserverExtension.
    /// </summary>
    public interface IMessageObserver
    {
    }
}
