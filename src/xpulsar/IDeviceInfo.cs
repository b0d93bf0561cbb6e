/*
 * Reports hardware brand and model, OS display version and product name, and logs memory
 * statistics asynchronously.
 */
#region Using Directives

using System.Threading.Tasks;

#endregion

namespace xpulsar
{
    public interface IDeviceInfo
    {
        string HWBrand();
        string HWModel();
        string OSDisplayVersion();
        string ProductName();
        Task LogMemoryStats();
    }
}
