/*
 * Memory figures with usage ratios: Total 200, Free 50 and Max 600 give Used 150, HeapUsage 0.75,
 * Usage 0.25.
 */
namespace xpulsar
{
    public class MemoryInfo
    {
        public ulong FreeMemory { get; set; }
        public ulong MaxMemory { get; set; }
        public ulong TotalMemory { get; set; }
        public ulong UsedMemory { get => TotalMemory - FreeMemory; }

        public double HeapUsage()
        {
            return (double)UsedMemory / TotalMemory;
        }

        public double Usage()
        {
            return (double)UsedMemory / MaxMemory;
        }
    }
}
