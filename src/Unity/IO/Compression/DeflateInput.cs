namespace Unity.IO.Compression {
    using System.Diagnostics;

    //
    // The window of input bytes an encoder reads: Count bytes of Buffer from StartIndex.
    //
    internal class DeflateInput {
        internal byte[] Buffer { get; set; }
        internal int StartIndex { get; set; }
        internal int Count { get; set; }

        // Moves the window past n bytes that were written out.
        internal void ConsumeBytes(int n) {
            Debug.Assert(n >= 0 && n <= Count, "n is out of range");
            StartIndex += n;
            Count -= n;
        }
    } // DeflateInput
}
