// Stand-in for the QuickLZ plug-in (compressed LS frames, opcodes 200 and up). Our own simple
// format, not QuickLZ's: a 9-byte header (byte 0 = 1, then the packed size including the header
// and the unpacked size, both little-endian Int32), then tokens: t < 0x80 is a run of t + 1 literal
// bytes; t >= 0x80 copies (t & 0x7F) + 3 bytes from a 16-bit little-endian distance back.
using System;
using System.IO;

public static class QuickLZ
{
    private const int HEADER = 9;
    private const int MIN_MATCH = 3;
    private const int MAX_MATCH = 0x7F + MIN_MATCH;
    private const int MAX_LITERALS = 0x80;

    public static int sizeDecompressed(byte[] source, int offset)
    {
        return BitConverter.ToInt32(source, offset + 5);
    }

    private static int sizeCompressed(byte[] source, int offset)
    {
        return BitConverter.ToInt32(source, offset + 1);
    }

    /// <summary>
    /// Unpacks the block at offset into destination and returns the unpacked size.
    /// </summary>
    public static int decompress(byte[] source, int offset, byte[] destination)
    {
        int end = offset + sizeCompressed(source, offset);
        int size = sizeDecompressed(source, offset);
        if (destination.Length < size)
            throw new ArgumentException("QuickLZ destination too small: " + destination.Length + " < " + size);
        int src = offset + HEADER;
        int dst = 0;
        while (src < end)
        {
            int t = source[src++];
            if (t < 0x80)
            {
                Buffer.BlockCopy(source, src, destination, dst, t + 1);
                src += t + 1;
                dst += t + 1;
            }
            else
            {
                int len = (t & 0x7F) + MIN_MATCH;
                int from = dst - (source[src] | (source[src + 1] << 8));
                src += 2;
                for (int i = 0; i < len; i++)
                    destination[dst++] = destination[from + i];
            }
        }
        if (dst != size)
            throw new InvalidDataException("QuickLZ unpacked " + dst + " of " + size + " bytes");
        return size;
    }

    /// <summary>
    /// Packs length bytes of source from offset into a new block (used by the stand-in server).
    /// </summary>
    public static byte[] compress(byte[] source, int offset, int length)
    {
        MemoryStream output = new MemoryStream(HEADER + length + length / MAX_LITERALS + 1);
        output.SetLength(HEADER);
        output.Position = HEADER;
        int[] lastSeen = new int[1 << 12];
        for (int i = 0; i < lastSeen.Length; i++)
            lastSeen[i] = -1;

        int pos = 0;
        int literalStart = 0;
        while (pos < length)
        {
            int best = 0;
            if (pos + MIN_MATCH <= length)
            {
                int at = offset + pos;
                int hash = ((source[at] << 8) ^ (source[at + 1] << 4) ^ source[at + 2]) & 0xFFF;
                int candidate = lastSeen[hash];
                lastSeen[hash] = pos;
                if (candidate >= 0 && pos - candidate <= 0xFFFF)
                {
                    while (best < MAX_MATCH && pos + best < length && source[offset + candidate + best] == source[at + best])
                        best++;
                    if (best >= MIN_MATCH)
                    {
                        WriteLiterals(output, source, offset + literalStart, pos - literalStart);
                        output.WriteByte((byte)(0x80 | (best - MIN_MATCH)));
                        output.WriteByte((byte)(pos - candidate));
                        output.WriteByte((byte)((pos - candidate) >> 8));
                        pos += best;
                        literalStart = pos;
                        continue;
                    }
                }
            }
            pos++;
        }
        WriteLiterals(output, source, offset + literalStart, pos - literalStart);

        byte[] block = output.ToArray();
        block[0] = 1;
        BitConverter.GetBytes(block.Length).CopyTo(block, 1);
        BitConverter.GetBytes(length).CopyTo(block, 5);
        return block;
    }

    private static void WriteLiterals(MemoryStream output, byte[] source, int start, int count)
    {
        while (count > 0)
        {
            int run = Math.Min(count, MAX_LITERALS);
            output.WriteByte((byte)(run - 1));
            output.Write(source, start, run);
            start += run;
            count -= run;
        }
    }
}
