namespace Unity.IO.Compression {
    using System;

    //
    // Writes bits and bytes into a caller's byte array, least significant bit first, as deflate
    // (RFC 1951) packs them. Whole bytes go out as soon as they are complete; up to 7 bits wait.
    //
    internal class OutputBuffer {
        private byte[] byteBuffer;  // the caller's array
        private int pos;            // next byte to write
        private uint bitBuf;        // pending bits, lowest first
        private int bitCount;       // number of pending bits

        // Hands in the array to write to, from its start.
        internal void UpdateBuffer(byte[] output) {
            byteBuffer = output;
            pos = 0;
        }

        internal int BytesWritten {
            get { return pos; }
        }

        internal int FreeBytes {
            get { return byteBuffer.Length - pos; }
        }

        // The bytes the pending bits will take once flushed.
        internal int BitsInBuffer {
            get { return (bitCount + 7) / 8; }
        }

        internal void WriteBits(int n, uint bits) {
            bitBuf |= (bits & ((1u << n) - 1)) << bitCount;
            bitCount += n;
            while (bitCount >= 8) {
                byteBuffer[pos++] = (byte)bitBuf;
                bitBuf >>= 8;
                bitCount -= 8;
            }
        }

        // Pads the pending bits with zeros to a byte boundary and writes them.
        internal void FlushBits() {
            if (bitCount > 0) {
                byteBuffer[pos++] = (byte)bitBuf;
            }
            bitBuf = 0;
            bitCount = 0;
        }

        // Little-endian; after FlushBits both bytes go straight out.
        internal void WriteUInt16(ushort value) {
            WriteBits(16, value);
        }

        internal void WriteBytes(byte[] array, int offset, int count) {
            if (bitCount == 0) {
                Array.Copy(array, offset, byteBuffer, pos, count);
                pos += count;
            } else {
                for (int i = 0; i < count; i++) {
                    WriteBits(8, array[offset + i]);
                }
            }
        }
    } // OutputBuffer
}
