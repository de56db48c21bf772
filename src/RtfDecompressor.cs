/*
 * Turns a compressed RTF blob back into a string. Lzfu_decomress reads the sizes and the magic
 * number from a 16-byte header. A stored blob is returned as is, while a compressed one is
 * expanded with an LZ scheme over a 4096-byte circular dictionary preloaded with Prefix. The
 * output bytes are decoded as Latin-1, so each byte becomes exactly one character.
 */
using System;
using System.IO;
using System.Text;

namespace CymeFen
{
    // Decompresses MS compressed RTF ([MS-OXRTFCP]): "LZFu" is compressed, "MELA" is stored raw.
    public class RtfDecompressor
    {
        private const uint CompressedMagic = 0x75465A4C;
        private const uint UncompressedMagic = 0x414C454D;
        /// <summary>
        /// The fixed text that the format preloads into the dictionary; changing even one character
        /// shifts every back-reference.
        /// </summary>
        private const string Prefix = "{\\rtf1\\ansi\\mac\\deff0\\deftab720{\\fonttbl;}{\\f0\\fnil \\froman \\fswiss "
            + "\\fmodern \\fscript \\fdecor MS Sans SerifSymbolArialTimes New RomanCourier{\\colortbl\\red0\\green0"
            + "\\blue0\r\n\\par \\pard\\plain\\f0\\fs20\\b\\i\\u\\tab\\tx";

        public RtfDecompressor()
        {
        }

        public string Lzfu_decomress(byte[] data)
        {
            if (data == null || data.Length < 16)
            {
                throw new InvalidDataException("Compressed RTF header missing");
            }
            int compSize = (int)BitConverter.ToUInt32(data, 0);
            int rawSize = (int)BitConverter.ToUInt32(data, 4);
            uint magic = BitConverter.ToUInt32(data, 8);
            // The compressed size does not count its own 4-byte field, so input ends at compSize +
            // 4, clipped to the array. Example: compSize 100 gives end 104.
            int end = Math.Min(data.Length, compSize + 4);
            Encoding latin1 = Encoding.GetEncoding(28591);
            if (magic == UncompressedMagic)
            {
                // Stored data: up to rawSize bytes after the header, clipped to what the array
                // holds.
                return latin1.GetString(data, 16, Math.Min(rawSize, data.Length - 16));
            }
            if (magic != CompressedMagic)
            {
                throw new InvalidDataException("Not compressed RTF");
            }
            byte[] dictionary = new byte[4096];
            byte[] prefix = Encoding.ASCII.GetBytes(Prefix);
            Array.Copy(prefix, dictionary, prefix.Length);
            int writePos = prefix.Length;
            MemoryStream output = new MemoryStream(rawSize);
            int pos = 16;
            while (pos < end)
            {
                // Bits are read from least significant up: 0 is a literal byte and 1 is a two-byte
                // dictionary reference.
                int control = data[pos++];
                for (int bit = 0; bit < 8 && pos < end; bit++)
                {
                    if ((control & (1 << bit)) == 0)
                    {
                        byte b = data[pos++];
                        output.WriteByte(b);
                        dictionary[writePos] = b;
                        writePos = (writePos + 1) & 0xFFF;
                        continue;
                    }
                    // A reference needs two bytes, so a lone trailing byte ends decoding.
                    if (pos + 1 >= end)
                    {
                        pos = end;
                        break;
                    }
                    // Big-endian 16 bits: the high 12 are the offset and the low 4 are the length
                    // minus 2. Example: 0x1234 gives offset 0x123 = 291 and length 4 + 2 = 6.
                    int reference = (data[pos] << 8) | data[pos + 1];
                    pos += 2;
                    int offset = reference >> 4;
                    int length = (reference & 0xF) + 2;
                    // A reference to the current write position marks the end of the data.
                    if (offset == writePos)
                    {
                        return latin1.GetString(output.ToArray());
                    }
                    // Copying one byte at a time lets a reference overlap the write position. With
                    // offset = writePos - 1 and length 5, the last byte is repeated five times.
                    for (int i = 0; i < length; i++)
                    {
                        byte b = dictionary[(offset + i) & 0xFFF];
                        output.WriteByte(b);
                        dictionary[writePos] = b;
                        writePos = (writePos + 1) & 0xFFF;
                    }
                }
            }
            // Reached when the input runs out before an end marker, and it returns what has been
            // decoded so far.
            return latin1.GetString(output.ToArray());
        }
    }
}
