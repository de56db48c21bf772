using System;
using System.Collections.Generic;
using System.Text;

namespace CymeFen
{
    // Turns RTF into plain text: drops control words and non-text groups, keeps the text runs.
    public static class RichTextStripper
    {
        /// <summary>
        /// Destinations whose content is not body text. The match is on the exact word, and a hit
        /// sets Skip for the rest of the current group.
        /// </summary>
        private static readonly HashSet<string> SkippedDestinations = new HashSet<string>
        {
            "fonttbl", "colortbl", "stylesheet", "info", "pict", "object", "header", "headerl", "headerr",
            "headerf", "footer", "footerl", "footerr", "footerf", "listtable", "listoverridetable",
            "revtbl", "rsidtbl", "generator", "fldinst", "themedata", "colorschememapping",
            "latentstyles", "datastore", "xmlnstbl", "filetbl", "private"
        };

        private struct GroupState
        {
            public bool Skip;
            public int UnicodeSkip;
        }

        public static string StripRichTextFormat(string rtf)
        {
            StringBuilder text = new StringBuilder();
            List<byte> pendingBytes = new List<byte>();
            Encoding encoding = Encoding.GetEncoding(1252);
            Stack<GroupState> stack = new Stack<GroupState>();
            GroupState state = new GroupState { UnicodeSkip = 1 };
            int skipChars = 0;
            int i = 0;
            while (i < rtf.Length)
            {
                char c = rtf[i++];
                // Pending bytes are flushed first, so bytes from before a brace are never joined
                // with later ones. An unmatched } at the top level is ignored.
                if (c == '{' || c == '}')
                {
                    Flush(text, pendingBytes, encoding);
                    skipChars = 0;
                    if (c == '{')
                    {
                        stack.Push(state);
                    }
                    else if (stack.Count > 0)
                    {
                        state = stack.Pop();
                    }
                    continue;
                }
                // Raw line breaks in the source are formatting and not text.
                if (c == '\r' || c == '\n')
                {
                    continue;
                }
                if (c != '\\')
                {
                    // A fallback character is dropped even inside a skipped group.
                    if (skipChars > 0)
                    {
                        skipChars--;
                    }
                    else if (!state.Skip)
                    {
                        Flush(text, pendingBytes, encoding);
                        text.Append(c);
                    }
                    continue;
                }
                // A backslash at the very end of the input ends the scan.
                if (i >= rtf.Length)
                {
                    break;
                }
                char next = rtf[i++];
                // Example: \'e9 is byte 0xE9, which code page 1252 shows as é. Bytes are buffered
                // so that a two-byte character in a double-byte code page is decoded as one unit.
                if (next == '\'')
                {
                    // An escape with fewer than two characters left ends the scan.
                    if (i + 2 > rtf.Length)
                    {
                        break;
                    }
                    // Convert.ToByte throws FormatException when the two characters are not hex
                    // digits.
                    byte value = Convert.ToByte(rtf.Substring(i, 2), 16);
                    i += 2;
                    if (skipChars > 0)
                    {
                        skipChars--;
                    }
                    else if (!state.Skip)
                    {
                        pendingBytes.Add(value);
                    }
                    continue;
                }
                if (!char.IsLetter(next))
                {
                    string symbol = null;
                    switch (next)
                    {
                        case '*':
                            // \* marks an ignorable destination, so the rest of the group is
                            // skipped.
                            state.Skip = true;
                            break;
                        case '\\':
                        case '{':
                        case '}':
                            symbol = next.ToString();
                            break;
                        case '~':
                            symbol = "\u00A0";
                            break;
                        case '_':
                            symbol = "-";
                            break;
                        // A backslash followed by a line break acts like \par.
                        case '\r':
                        case '\n':
                            symbol = "\n";
                            break;
                    }
                    if (symbol != null && !state.Skip)
                    {
                        Flush(text, pendingBytes, encoding);
                        text.Append(symbol);
                    }
                    continue;
                }
                // Starts one character back, because next was the first letter of the word.
                int start = i - 1;
                while (i < rtf.Length && char.IsLetter(rtf[i]))
                {
                    i++;
                }
                string word = rtf.Substring(start, i - start);
                int paramStart = i;
                if (i < rtf.Length && rtf[i] == '-')
                {
                    i++;
                }
                while (i < rtf.Length && char.IsDigit(rtf[i]))
                {
                    i++;
                }
                // A parameter exists only when digits follow. A bare '-' gives null and is
                // consumed, and \fs-20 gives -20; int.Parse throws OverflowException on a digit
                // run too long for an int.
                int? param = i > paramStart && rtf[i - 1] != '-' ? int.Parse(rtf.Substring(paramStart, i - paramStart)) : (int?)null;
                // One space after a control word is its delimiter and not text.
                if (i < rtf.Length && rtf[i] == ' ')
                {
                    i++;
                }
                if (SkippedDestinations.Contains(word))
                {
                    state.Skip = true;
                    continue;
                }
                switch (word)
                {
                    // The new code page applies to the rest of the document and does not return
                    // when the group closes.
                    case "ansicpg":
                        if (param.HasValue)
                        {
                            encoding = Encoding.GetEncoding(param.Value);
                        }
                        break;
                    case "uc":
                        state.UnicodeSkip = param ?? 1;
                        break;
                    case "u":
                        if (param.HasValue && !state.Skip)
                        {
                            Flush(text, pendingBytes, encoding);
                            text.Append((char)(param.Value < 0 ? param.Value + 65536 : param.Value));
                        }
                        skipChars = state.UnicodeSkip;
                        break;
                    case "par":
                    case "line":
                        if (!state.Skip)
                        {
                            Flush(text, pendingBytes, encoding);
                            text.Append('\n');
                        }
                        break;
                    case "tab":
                        if (!state.Skip)
                        {
                            Flush(text, pendingBytes, encoding);
                            text.Append('\t');
                        }
                        break;
                }
            }
            // Decodes any bytes still pending at the end of the input.
            Flush(text, pendingBytes, encoding);
            return text.ToString();
        }

        /// <summary>
        /// Called before each append, so decoded bytes keep their place ahead of later text.
        /// </summary>
        private static void Flush(StringBuilder text, List<byte> pendingBytes, Encoding encoding)
        {
            if (pendingBytes.Count > 0)
            {
                text.Append(encoding.GetString(pendingBytes.ToArray()));
                pendingBytes.Clear();
            }
        }
    }
}
