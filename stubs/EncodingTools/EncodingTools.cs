// A small replacement for the href.Utils EncodingTools class, written for this project.
// It has only the members the program uses: it finds the code pages that carry a text without loss.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace href.Utils
{
    public static class EncodingTools
    {
        public static readonly int[] AllEncodings = Encoding.GetEncodings().Select(info => info.CodePage).ToArray();

        // Returns the encodings of the given code pages whose round trip gives the text back unchanged,
        // in the given order when preserveOrder, otherwise fewest bytes first; UTF-8 when none fits.
        public static Encoding[] DetectOutgoingEncodings(string input, int[] preferredEncodings, bool preserveOrder)
        {
            string text = input ?? "";
            List<Encoding> fits = new List<Encoding>();
            List<int> sizes = new List<int>();
            foreach (int codePage in preferredEncodings)
            {
                try
                {
                    Encoding encoding = Encoding.GetEncoding(codePage, EncoderFallback.ExceptionFallback, DecoderFallback.ExceptionFallback);
                    byte[] bytes = encoding.GetBytes(text);
                    if (encoding.GetString(bytes) == text)
                    {
                        fits.Add(Encoding.GetEncoding(codePage));
                        sizes.Add(bytes.Length);
                    }
                }
                catch (Exception ex) when (ex is ArgumentException || ex is NotSupportedException)
                {
                    // The code page is not available here, or it cannot carry one of the characters.
                }
            }
            if (fits.Count == 0)
            {
                return new Encoding[] { Encoding.UTF8 };
            }
            if (preserveOrder)
            {
                return fits.ToArray();
            }
            return fits.Select((encoding, i) => new { encoding, size = sizes[i] }).OrderBy(x => x.size).Select(x => x.encoding).ToArray();
        }
    }
}
