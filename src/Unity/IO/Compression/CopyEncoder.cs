namespace Unity.IO.Compression {
    using System;

    //
    // This class builds non-compressed blocks
    //
    internal class CopyEncoder {
        // We want to limit the block size, so we can keep it within our buffer, even if it's
        // not completely filled when we finally invoke the copy encoder.
        private const int PaddingSize = 5; // 5-bytes left over so we can add the block header if we need to.
        private const int MaxUncompressedBlockSize = 65536;
        /// <summary>
        /// Writes one stored block: header bits, then LEN and NLEN, then raw bytes. Null input
        /// still writes an empty block.
        /// </summary>
        public void GetBlock(DeflateInput input, OutputBuffer output, bool isFinal) {
            int count = 0;
            if (input != null) {
                // Room for data is what the buffer can hold after the five-byte header and any
                // pending bits.
                count = output.FreeBytes - PaddingSize - output.BitsInBuffer;
                count = Math.Min(input.Count, count);
                // Caps the data at 65531 bytes (65536 minus 5), leaving room for the header within
                // the 16-bit length.
                if (count > MaxUncompressedBlockSize - PaddingSize) {
                    count = MaxUncompressedBlockSize - PaddingSize;
                }
            }

            if (isFinal) {
                // Three header bits: the final-block flag, then block type 00 for stored.
                output.WriteBits(3, 1);
            } else {
                output.WriteBits(3, 0);
            }
            // Stored data must start on a byte boundary, so pending bits are flushed first.
            output.FlushBits();

            // sets len, nlen
            WriteLenNLen((ushort)count, output);

            if (input != null && count > 0) {
                output.WriteBytes(input.Buffer, input.StartIndex, count);
                input.ConsumeBytes(count);
            }
        }

        private void WriteLenNLen(ushort len, OutputBuffer output) {
            output.WriteUInt16(len);
            // NLEN is the one's complement of LEN, so a reader can verify the length. Example: 5
            // gives 65530.
            ushort complement = (ushort)~len;
            output.WriteUInt16(complement);
        } // WriteLenNLen
    } // CopyEncoder
}
