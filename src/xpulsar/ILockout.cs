namespace xpulsar
{
    /// <summary>
    /// Marks an object whose UI actions are guarded by the AcquireLock extensions in
    /// LockoutExtension; the lock is keyed by the object's hash code.
    /// </summary>
    public interface ILockout
    {
    }
}
