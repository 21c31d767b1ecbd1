/*
 * Checks CopyEncoder, which writes bytes as DEFLATE stored (uncompressed) blocks into an
 * OutputBuffer, by inflating its output with .NET's DeflateStream and comparing the result with
 * the source. GetBlock takes bytes from the DeflateInput, moving StartIndex forward and Count
 * down, so one input can be fed across several blocks.
 */
using System;
using System.IO;
using System.IO.Compression;
using Unity.IO.Compression;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CopyEncoderTests
{
    static byte[] Data(int n)
    {
        var data = new byte[n];
        // Seeded by n, so each size gives the same bytes on every run.
        new Random(n).NextBytes(data);
        return data;
    }

    static DeflateInput Input(byte[] data)
    {
        return new DeflateInput { Buffer = data, StartIndex = 0, Count = data.Length };
    }

    // Writes one block into a fresh buffer of the given size and returns the bytes written.
    static byte[] Block(DeflateInput input, bool isFinal, int size = 70000)
    {
        var buffer = new byte[size];
        var output = new OutputBuffer();
        output.UpdateBuffer(buffer);
        new CopyEncoder().GetBlock(input, output, isFinal);
        return buffer.AsSpan(0, output.BytesWritten).ToArray();
    }

    static byte[] Inflate(params byte[][] blocks)
    {
        var stream = new MemoryStream();
        foreach (var block in blocks) stream.Write(block);
        stream.Position = 0;
        var result = new MemoryStream();
        // DeflateStream reads raw DEFLATE with no zlib or gzip header, so concatenated blocks
        // decode as they are.
        using (var deflate = new DeflateStream(stream, CompressionMode.Decompress)) deflate.CopyTo(result);
        return result.ToArray();
    }

    [Fact]
    public void OneFinalBlockRoundTrips()
    {
        var data = Data(1000);
        var input = Input(data);
        var block = Block(input, true);
        Assert.Equal(0, input.Count);
        // A stored block that starts on a byte boundary adds 5 bytes: its 3 header bits padded to
        // one byte, then LEN and NLEN, so 1000 bytes become 1005.
        Assert.Equal(data.Length + 5, block.Length);
        Assert.Equal(data, Inflate(block));
    }

    [Fact]
    public void NonFinalThenFinalBlockRoundTrips()
    {
        var data = Data(300);
        var input = Input(data);
        // Count caps the first block at 100 bytes; StartIndex then marks where the next block
        // begins.
        input.Count = 100;
        var first = Block(input, false);
        Assert.Equal(100, input.StartIndex);
        input.Count = 200;
        Assert.Equal(data, Inflate(first, Block(input, true)));
        // A null input still gives an empty final block that ends the stream.
        Assert.Equal(data, Inflate(Block(Input(data), false), Block(null, true)));
    }

    [Fact]
    public void BlockIsCappedToTheRoomLeft()
    {
        var data = Data(100);
        var input = Input(data);
        var buffer = new byte[40];
        var output = new OutputBuffer();
        output.UpdateBuffer(buffer);
        // An empty fixed-Huffman block first (BFINAL 0, BTYPE 01, end code as 7 zero bits) leaves 2
        // bits pending.
        output.WriteBits(3, 2);
        output.WriteBits(7, 0);
        int room = output.FreeBytes - 5 - output.BitsInBuffer;
        new CopyEncoder().GetBlock(input, output, false);
        Assert.Equal(33, room);
        Assert.Equal(room, input.StartIndex);
        Assert.Equal(data.Length - room, input.Count);
        // 39 bytes: 2 for the empty block's 10 bits plus the 3-bit stored header, padded, then 4
        // for LEN and NLEN, then the 33 data bytes.
        Assert.Equal(39, output.BytesWritten);
        Assert.Equal(data, Inflate(buffer[..39], Block(input, true)));
    }
}
