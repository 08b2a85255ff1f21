/*
 * Packs values into a growable byte array and reads them back in the same order. Writes append at
 * the end of the buffer. Reads walk forward from `Position`, which starts at zero after
 * `Reset(bytes, offset, count)` loads received data. Single bits are packed up to eight per shared
 * byte, which is placed where the first of those bits was written. Both sides go through the same
 * `_bitIndex` and `_byteForBitsIndex` state, so an instance should only read or only write between
 * resets. Example: WriteBit, Write(int), WriteBit gives one bit byte and then four int bytes, with
 * both bits in the first byte.
 */
using System;
using System.Runtime.CompilerServices;

namespace Selvovan.NetCode.Serialization.Serializers
{
    public sealed class BinaryStream
    {
        /// <summary>
        /// The mask `MaxBitsInHeaderByte - 1` (7) wraps the bit index after eight bits, so the
        /// ninth bit starts a new byte.
        /// </summary>
        private const int MaxBitsInHeaderByte = 8;

        /// <summary>
        /// The buffer has no spare capacity; each write resizes it to exactly the new length,
        /// copying the old contents.
        /// </summary>
        private byte[] _buffer;
        /// <summary>
        /// This is the slot (0 to 7) for the next bit in the current bit byte.
        /// </summary>
        private int _bitIndex;
        /// <summary>
        /// This is a 1-based index into the buffer of the current bit byte, where 0 means none has
        /// been started.
        /// </summary>
        private int _byteForBitsIndex;
        /// <summary>
        /// This is only the read offset; writes append at the buffer end and leave it unchanged.
        /// </summary>
        private int _position;

        public int Position => this._position;

        public byte[] Buffer => this._buffer;

        public BinaryStream()
        {
            this.Reset();
        }

        public bool ReadBit()
        {
            this._bitIndex &= MaxBitsInHeaderByte - 1;
            // Bits are packed into their own bytes; a new bit byte is taken at the read position
            // only when the previous one is full.
            if (this._bitIndex == 0) this._byteForBitsIndex = ++this._position;
            // The bit byte index is 1-based, hence the `- 1`. Later bits keep coming from this
            // byte even after whole values have been read past it.
            var bit = (this._buffer[this._byteForBitsIndex - 1]) >> this._bitIndex & 1;
            ++this._bitIndex;
            return bit != 0;
        }

        /// <summary>
        /// This reads the low `bitCount` bits least significant first, the mirror of
        /// `WriteByte(byte, int)`.
        /// </summary>
        public byte ReadByte(int bitCount)
        {
            byte bits = 0;
            for (var i = 0; i < bitCount; ++i)
            {
                if (this.ReadBit()) bits |= (byte)(1 << i);
            }

            return bits;
        }

        public void WriteBit(bool bit)
        {
            this._bitIndex &= MaxBitsInHeaderByte - 1;
            if (this._bitIndex == 0)
            {
                Array.Resize(
                    ref this._buffer,
                    this._buffer.Length + sizeof(byte)
                );
                // After the resize, the new length is the 1-based index of the byte just appended.
                this._byteForBitsIndex = this._buffer.Length;
            }
            // The bit byte keeps the place where it was started, so the reader takes it there.
            ref var currentByte = ref this._buffer[this._byteForBitsIndex - 1];
            // OR is enough because the bit byte was zero when it was appended.
            currentByte |= (byte)((bit ? 1 : 0) << this._bitIndex);
            ++this._bitIndex;
        }

        public void WriteByte(byte @byte, int bitCount)
        {
            // This writes the low `bitCount` bits, lowest first; for example, `WriteByte(5, 3)`
            // writes true, false, true.
            for (var i = 0; i < bitCount; ++i) this.WriteBit((@byte & (1 << i)) != 0);
        }

        public void Reset()
        {
            this._buffer = Array.Empty<byte>();
            this._bitIndex = 0;
            this._byteForBitsIndex = 0;
            this._position = 0;
        }

        public void Reset(byte[] bytes, int offset, int count)
        {
            this.Reset();
            // The buffer holds a copy of the given range, and position 0 maps to `bytes[offset]`.
            Array.Resize(ref this._buffer, count);
            Array.Copy(bytes, offset, this._buffer, 0, count);
        }

        public bool ReadBoolean()
        {
            // Any nonzero byte reads as true.
            var result = this._buffer[this._position] != 0;
            this._position += sizeof(bool);
            return result;
        }

        public byte ReadByte()
        {
            var result = this._buffer[this._position];
            this._position += sizeof(byte);
            return result;
        }

        public short ReadInt16()
        {
            // `BitConverter` uses the machine's byte order, so writer and reader must share
            // endianness.
            var result = BitConverter.ToInt16(this._buffer, this._position);
            this._position += sizeof(short);
            return result;
        }

        public int ReadInt32()
        {
            var result = BitConverter.ToInt32(this._buffer, this._position);
            this._position += sizeof(int);
            return result;
        }

        public sbyte ReadSByte()
        {
            var result = (sbyte)this._buffer[this._position];
            this._position += sizeof(sbyte);
            return result;
        }

        public float ReadSingle()
        {
            var result = BitConverter.ToSingle(this._buffer, this._position);
            this._position += sizeof(float);
            return result;
        }

        public string ReadString()
        {
            // The prefix is a byte count of UTF-8 data, not a character count.
            var length = this.ReadInt32();
            var result = System.Text.Encoding.UTF8.GetString(this._buffer, this._position, length);
            this._position += length;
            return result;
        }

        public void Write(bool value)
        {
            Array.Resize(
                ref this._buffer,
                this._buffer.Length + sizeof(bool)
            );
            this._buffer[this._buffer.Length - sizeof(bool)] = (byte)(value ? 1 : 0);
        }

        public void Write(byte value)
        {
            Array.Resize(
                ref this._buffer,
                this._buffer.Length + sizeof(byte)
            );
            this._buffer[this._buffer.Length - sizeof(byte)] = value;
        }

        public void Write(short value)
        {
            Array.Resize(
                ref this._buffer,
                this._buffer.Length + sizeof(short)
            );
            BitConverter.GetBytes(value).CopyTo(this._buffer, this._buffer.Length - sizeof(short));
        }

        public void Write(int value)
        {
            Array.Resize(
                ref this._buffer,
                this._buffer.Length + sizeof(int)
            );
            BitConverter.GetBytes(value).CopyTo(this._buffer, this._buffer.Length - sizeof(int));
        }

        public void Write(sbyte value)
        {
            Array.Resize(
                ref this._buffer,
                this._buffer.Length + sizeof(sbyte)
            );
            this._buffer[this._buffer.Length - sizeof(sbyte)] = (byte)value;
        }

        public void Write(float value)
        {
            Array.Resize(
                ref this._buffer,
                this._buffer.Length + sizeof(float)
            );
            BitConverter.GetBytes(value).CopyTo(this._buffer, this._buffer.Length - sizeof(float));
        }

        public void Write(string value)
        {
            var bytes = System.Text.Encoding.UTF8.GetBytes(value);
            // The length prefix counts encoded bytes, which can exceed the string's character
            // count for non-ASCII text.
            this.Write(bytes.Length);
            Array.Resize(ref this._buffer, this._buffer.Length + bytes.Length);
            bytes.CopyTo(this._buffer, this._buffer.Length - bytes.Length);
        }
    }
}
