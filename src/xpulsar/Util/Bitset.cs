/*
 * Wraps a byte array, null becoming empty, as a bit set whose bits are numbered from each byte's
 * most significant bit.
 */
namespace xpulsar.Util
{
    public class Bitset
    {
        private byte[] data;

        public Bitset(byte[] data)
        {
            this.data = data == null ? new byte[0] : data;
        }

        public bool testBit(int n)
        {
            // Bit n is in byte n/8 under mask 0x80 >> (n % 8); for n = 10 that is byte 1, mask
            // 0x20.
            return (data[n >> 3] & (0x80 >> (n % 8))) != 0;
        }

        public int size()
        {
            return data.Length * 8;
        }
    }
}
