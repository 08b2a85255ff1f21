/*
 * Gives the number of bits needed to hold a byte value. For example, 5 (binary 101) needs 3, while
 * 0 and 1 both give 1.
 */
using System.Runtime.CompilerServices;

namespace Selvovan.NetCode.Serialization
{
    public static class ByteExtensions
    {
        public static int BitCount(this byte value)
        {
            return value switch
            {
                < 2 => 1,
                < 4 => 2,
                < 8 => 3,
                < 16 => 4,
                < 32 => 5,
                < 64 => 6,
                < 128 => 7,
                _ => 8
            };
        }
    }
}
