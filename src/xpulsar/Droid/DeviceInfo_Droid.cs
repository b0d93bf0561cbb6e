/*
 * Reports hardware and OS identifiers from Android's Build fields, and logs the process's resident
 * memory. Each identifier method substitutes a fixed placeholder when the field is null or
 * whitespace, so callers never receive an empty value.
 */
using Android.OS;

using Java.IO;

using System.Threading.Tasks;

[assembly: Xamarin.Forms.Dependency(typeof(xpulsar.Droid.DeviceInfo_Droid))]
namespace xpulsar.Droid
{
    public class DeviceInfo_Droid : IDeviceInfo
    {
        public string HWBrand()
        {
            string result = Build.Brand;
            if (string.IsNullOrWhiteSpace(result))
                result = "_UNKNOWN_ANDROID_BRAND_";

            return result;
        }

        public string HWModel()
        {
            string result = Build.Model;
            if (string.IsNullOrWhiteSpace(result))
                result = "_UNKNOWN_ANDROID_MODEL_";

            return result;
        }

        public string OSDisplayVersion()
        {
            string result = Build.Display;
            if (string.IsNullOrWhiteSpace(result))
                result = "_UNKNOWN_ANDROID_";

            return result;
        }

        public string ProductName()
        {
            string result = Build.Product;
            if (string.IsNullOrWhiteSpace(result))
                result = "_UNKNOWN_ANDROID_PRODUCT_";

            return result;
        }
        public Task LogMemoryStats()
        {
            // Reads this process's /proc status file line by line and logs only the first line
            // starting with "VmRSS:", the resident set size. If no such line exists, nothing is
            // logged. The work runs synchronously and returns an already completed task.
            string pid = Process.MyPid().ToString();
            using (var file = new RandomAccessFile($"/proc/{pid}/status", "r"))
            {
                string line;
                while ((line = file.ReadLine()) != null)
                {
                    if (line.StartsWith("VmRSS:"))
                    {
                        line = line.Trim();
                        log.Info("Resident Memory : " + line);
                        break;
                    }
                }
            }

            return Task.FromResult(0);
        }
    }
}
