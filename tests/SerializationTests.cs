/*
 * Round-trips mixed data through BinaryStream. It writes whole values, single bits, a string and a
 * 3-bit field in one stream, then reads the buffer back in the same order with a second stream.
 * The final check requires the reader to end exactly at the buffer's length. The theory checks how
 * many bits BitCount says a byte needs.
 */
using Selvovan.NetCode.Serialization;
using Selvovan.NetCode.Serialization.Serializers;
using Xunit;

namespace Tests
{
    public class SerializationTests
    {
        [Fact]
        public void ValuesStringsAndBitFieldsReadBackMixed()
        {
            var stream = new BinaryStream();
            stream.Write(8);
            stream.WriteBit(true);
            stream.Write("héllo");
            stream.Write(1.5f);
            // BitCount of 5 is 3, so the value takes three bits and is read back with ReadByte(3).
            stream.WriteByte(5, ((byte)5).BitCount());
            for (var i = 0; i < 6; i++) stream.WriteBit(i % 2 == 0);
            stream.Write((short)-2);

            var reader = new BinaryStream();
            reader.Reset(stream.Buffer, 0, stream.Buffer.Length);
            Assert.Equal(8, reader.ReadInt32());
            Assert.True(reader.ReadBit());
            Assert.Equal("héllo", reader.ReadString());
            Assert.Equal(1.5f, reader.ReadSingle());
            Assert.Equal(5, reader.ReadByte(3));
            for (var i = 0; i < 6; i++) Assert.Equal(i % 2 == 0, reader.ReadBit());
            Assert.Equal(-2, reader.ReadInt16());
            // Ending at the buffer's length shows the reader consumed exactly what was written,
            // with no leftover bytes.
            Assert.Equal(stream.Buffer.Length, reader.Position);
        }

        [Theory]
        [InlineData(0, 1)]
        [InlineData(5, 3)]
        [InlineData(200, 8)]
        public void BitCountIsTheBitsTheValueNeeds(byte value, int bits)
        {
            Assert.Equal(bits, value.BitCount());
        }
    }
}
