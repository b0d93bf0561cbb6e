/*
 * Holds an error flag and a result string; both are set once by a constructor that only this
 * assembly can call.
 */
namespace xpulsar.Droid.Shared
{
    public class ToFileResult
    {
        public bool IsError { get; private set; }
        public string Result { get; private set; }

        internal ToFileResult(bool isError, string result)
        {
            IsError = isError;
            Result = result;
        }
    }
}
