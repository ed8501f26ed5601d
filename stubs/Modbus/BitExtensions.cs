/*
 * Part of the Modbus master stand-in: packs coil values eight to a byte, lowest address in the
 * lowest bit, and unpacks them again, as Modbus carries them.
 */
namespace Modbus.Extensions
{
    public static class BitExtensions
    {
        public static byte[] Pack(this bool[] bits)
        {
            byte[] bytes = new byte[(bits.Length + 7) / 8];
            for (int i = 0; i < bits.Length; i++)
                if (bits[i]) bytes[i / 8] |= (byte)(1 << (i % 8));
            return bytes;
        }

        public static bool[] Unpack(this byte[] bytes, int offset, int count)
        {
            bool[] bits = new bool[count];
            for (int i = 0; i < count; i++)
                bits[i] = (bytes[offset + i / 8] & (1 << (i % 8))) != 0;
            return bits;
        }
    }
}
