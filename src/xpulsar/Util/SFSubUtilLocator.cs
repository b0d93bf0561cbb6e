
namespace xpulsar.Util
{
    public static class SFSubUtilLocator
    {
        /// <summary>
        /// Service through which access to bulk Salesforce convenience methods is provided
        /// </summary>
        public static ISFSubUtil SubUtil { get; private set; }

        /// <summary>
        /// Assign <see cref="SubUtil"/> to the provided <paramref name="subUtil"/>
        /// </summary>
        public static void SetImplementation(ISFSubUtil subUtil)
        {
            SubUtil = subUtil;
        }

        /// <summary>
        /// Nulls the <see cref="ISFSubUtil"/> implementation associated with <see cref="SubUtil"/>
        /// </summary>
        public static void ClearImplementation()
        {
            SubUtil = null;
        }
    }
}
