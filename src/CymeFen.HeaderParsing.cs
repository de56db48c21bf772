/*
 * Helpers that pull fields, charsets and values out of mail header text, clean message bodies,
 * convert hex, file-time and string data, replace files on disk, and start folder loading when a
 * folder is picked in the tree. Most text helpers find their markers with
 * StringTable.LocalizedStrings.GetString and catch their own exceptions, returning an empty
 * string, a fallback or a default instead of throwing. OnFolderSelected, OnAlertCanceled and
 * ImportFolderWork share the form's loadWorker, stopRequested, selectedFolder and progressAlert
 * fields. OnFolderSelected sets these fields and starts the worker; cancelling the alert sets
 * stopRequested and asks the worker to stop.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;
using System.Xml.Linq;
using Aspose.Email.Mapi;


namespace CymeFen
{
    public partial class CymeFen : System.Windows.Forms.Form
    {
        /// <summary>
        /// Splits the header into lines and fills up to three values, each taken from the first
        /// line that passes its test. The outputs are cleared first, so a caller never sees stale
        /// values, even when the header is empty or an exception is swallowed.
        /// </summary>
        private void ParseHeaderFields(string headerText, ref string firstValue, ref string secondValue, ref string thirdValue)
        {
            try
            {
                firstValue = "";
                secondValue = "";
                thirdValue = "";
                if (!string.IsNullOrEmpty(headerText))
                {
                    // Empty pieces are dropped here, so two separators in a row yield no blank
                    // line. With no separator in the text, the whole header is one line.
                    string[] lines = headerText.Split(new string[] { StringTable.LocalizedStrings.GetString(11496) }, StringSplitOptions.RemoveEmptyEntries);
                    if (lines.Length >= 1)
                    {
                        // The three tests run in order, and each ends with continue. A line that
                        // passes the first Contains test is never tried against the second or
                        // third, even when its prefix did not match.
                        foreach (string line in lines)
                        {
                            string currentLine = line;
                            if (string.IsNullOrEmpty(currentLine))
                            {
                                continue;
                            }
                            // Contains runs on the lowercased line, but the prefix comparison
                            // below is case-sensitive, so a line can pass the first test and still
                            // fail the second.
                            if (currentLine.ToLower().Contains(StringTable.LocalizedStrings.GetString(34548)))
                            {
                                // A line shorter than the prefix is compared whole, so parsing
                                // goes on with the lines after it.
                                string prefix = currentLine.Substring(0, Math.Min(6, currentLine.Length));
                                if (prefix == StringTable.LocalizedStrings.GetString(34562) && string.IsNullOrEmpty(firstValue))
                                {
                                    // Only the first matching line sets the value because of the
                                    // IsNullOrEmpty guard. Later matches are ignored. The value is
                                    // the line with the marker string removed, then trimmed.
                                    firstValue = currentLine.Replace(StringTable.LocalizedStrings.GetString(34578), "").Trim();
                                }
                                continue;
                            }
                            // Same pattern as above, with a four-character prefix.
                            if (currentLine.ToLower().Contains(StringTable.LocalizedStrings.GetString(34592)))
                            {
                                string prefix = currentLine.Substring(0, Math.Min(4, currentLine.Length));
                                if (prefix == StringTable.LocalizedStrings.GetString(34602) && string.IsNullOrEmpty(secondValue))
                                {
                                    secondValue = currentLine.Replace(StringTable.LocalizedStrings.GetString(34614), "").Trim();
                                }
                                continue;
                            }
                            // Last test. No continue is needed because nothing else follows in the
                            // loop.
                            if (currentLine.ToLower().Contains(StringTable.LocalizedStrings.GetString(34624)))
                            {
                                string prefix = currentLine.Substring(0, Math.Min(4, currentLine.Length));
                                if (prefix == StringTable.LocalizedStrings.GetString(34634) && string.IsNullOrEmpty(thirdValue))
                                {
                                    thirdValue = currentLine.Replace(StringTable.LocalizedStrings.GetString(34646), "").Trim();
                                }
                            }
                        }

                        return;
                    }

                    return;
                }

            }
            catch
            {
            }
        }
        /// <summary>
        /// Returns the charset named in the text, lowercased, or fallbackCharset when none is
        /// found, the name is not a known encoding, or an exception occurs. isFound starts true. It
        /// becomes false for a missing, unknown or failing name, but stays true when a marker was
        /// found and only trimmed to nothing.
        /// </summary>
        private string ExtractCharset(string text, ref bool isFound)
        {
            string charset = string.Empty;
            string token = StringTable.LocalizedStrings.GetString(34656);
            bool tokenFound = false;
            isFound = true;
            string result;
            try
            {
                if (!string.IsNullOrEmpty(text))
                {
                    // Three marker strings are tried in order, and the first one present decides
                    // both num and token. If none is present, tokenFound stays false and charset
                    // stays empty, which leads to the fallback below.
                    int num = text.ToLower().IndexOf(StringTable.LocalizedStrings.GetString(34656));
                    if (num < 0)
                    {
                        num = text.ToLower().IndexOf(StringTable.LocalizedStrings.GetString(34676));
                        if (num < 0)
                        {
                            num = text.ToLower().IndexOf(StringTable.LocalizedStrings.GetString(34700));
                            if (num >= 0)
                            {
                                token = StringTable.LocalizedStrings.GetString(34700);
                                tokenFound = true;
                            }
                        }
                        else
                        {
                            token = StringTable.LocalizedStrings.GetString(34676);
                            tokenFound = true;
                        }
                    }
                    else
                    {
                        token = StringTable.LocalizedStrings.GetString(34656);
                        tokenFound = true;
                    }
                    if (!string.IsNullOrEmpty(token))
                    {
                        if (tokenFound)
                        {
                            // Takes the text after the marker plus three more characters. If num +
                            // token.Length + 3 is past the end, Substring throws and the outer
                            // catch returns the fallback.
                            charset = text.Substring(num + token.Length + 3);
                            int endIndex = charset.ToLower().IndexOf(StringTable.LocalizedStrings.GetString(2124));
                            // Each candidate terminator counts only within the first 20
                            // characters. A later hit is reset to -1 so the next candidate is
                            // tried. The last candidate is accepted at any distance.
                            if (endIndex > 20)
                            {
                                endIndex = -1;
                            }
                            if (endIndex < 0)
                            {
                                endIndex = charset.ToLower().IndexOf(StringTable.LocalizedStrings.GetString(11152));
                                if (endIndex > 20)
                                {
                                    endIndex = -1;
                                }
                                if (endIndex < 0)
                                {
                                    endIndex = charset.ToLower().IndexOf(StringTable.LocalizedStrings.GetString(17340));
                                    if (endIndex > 20)
                                    {
                                        endIndex = -1;
                                    }
                                    if (endIndex < 0)
                                    {
                                        endIndex = charset.ToLower().IndexOf(StringTable.LocalizedStrings.GetString(28624));
                                        if (endIndex > 20)
                                        {
                                            endIndex = -1;
                                        }
                                        if (endIndex < 0)
                                        {
                                            endIndex = charset.ToLower().IndexOf(StringTable.LocalizedStrings.GetString(17392));
                                            if (endIndex > 20)
                                            {
                                                endIndex = -1;
                                            }
                                            if (endIndex < 0)
                                            {
                                                endIndex = charset.ToLower().IndexOf(StringTable.LocalizedStrings.GetString(1374));
                                                if (endIndex > 20)
                                                {
                                                    endIndex = -1;
                                                }
                                                if (endIndex < 0)
                                                {
                                                    endIndex = charset.ToLower().IndexOf(StringTable.LocalizedStrings.GetString(11186));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // With no terminator at all, charset keeps the whole rest of the text.
                            // Otherwise the span is cut again from num, so it includes the marker.
                            // Example: num 10, token length 7, terminator at 5 gives Substring(10,
                            // 15), which ends where the terminator starts.
                            if (endIndex >= 0)
                            {
                                charset = text.Substring(num, token.Length + 3 + endIndex);
                            }
                        }
                    }
                    if (!string.IsNullOrEmpty(charset))
                    {
                        // The marker is removed from the lowercased span, then quotes, angle
                        // brackets, backslashes and '=' are trimmed from both ends. What remains
                        // is the bare name.
                        charset = charset.ToLower().Replace(token, "");
                        charset = charset.Trim();
                        charset = charset.Trim(new char[]
                        {
                            '\\',
                            '"',
                            '>',
                            '<',
                            '\'',
                            '='
                        });
                        charset = charset.Trim();
                        // A marker that was found but leaves nothing after trimming still gives
                        // the fallback, with isFound left true.
                        if (string.IsNullOrEmpty(charset))
                        {
                            charset = CymeFen.fallbackCharset;
                        }
                    }
                    else
                    {
                        charset = CymeFen.fallbackCharset;
                        isFound = false;
                    }
                    try
                    {
                        // Encoding.GetEncoding throws for a name it does not know. The catch then
                        // replaces the name with the fallback and clears isFound.
                        Encoding encoding = Encoding.GetEncoding(charset);
                        _ = encoding.BodyName;
                    }
                    catch
                    {
                        charset = CymeFen.fallbackCharset;
                        isFound = false;
                    }
                    result = charset;
                }
                else
                {
                    isFound = false;
                    result = CymeFen.fallbackCharset;
                }
            }
            catch
            {
                isFound = false;
                result = CymeFen.fallbackCharset;
            }
            return result;
        }
        /// <summary>
        /// Looks up key in indexMap to get a position in values, then stores that value under
        /// headerName in headers. Returns the index text on success and "" in every other case,
        /// including a missing key, a non-numeric index, an out-of-range index or an empty value.
        /// </summary>
        private string ResolveHeaderValue(ref List<string> values, ref Hashtable indexMap, string key, ref Hashtable headers, string headerName, bool append)
        {
            try
            {
                if (indexMap.ContainsKey(key))
                {
                    // The index is stored as text. Convert.ToInt32 throws on non-numeric text, and
                    // the catch then gives "". A negative index passes the Count check, but the
                    // list indexer then throws, which also gives "".
                    string indexText = indexMap[key].ToString();
                    if (!string.IsNullOrEmpty(indexText))
                    {
                        int index = Convert.ToInt32(indexText);
                        if (values.Count > index)
                        {
                            if (!string.IsNullOrEmpty(values[index]))
                            {
                                // The first value for a header name is added as is. Example:
                                // indexMap["k"] = "2" with values[2] = "x" stores "x" and returns
                                // "2".
                                if (!headers.ContainsKey(headerName))
                                {
                                    headers.Add(headerName, values[index]);
                                }
                                else
                                {
                                    // With append, a new value is joined to the old one with a
                                    // separator, unless the old text already contains it. Without
                                    // append, the first value is kept. Either way the index text
                                    // is still returned.
                                    if (append && !headers[headerName].ToString().Contains(values[index]))
                                    {
                                        headers[headerName] = headers[headerName].ToString() + StringTable.LocalizedStrings.GetString(11140) + values[index];
                                    }
                                }
                                return indexText;
                            }
                            return "";
                        }
                        return "";
                    }
                    return "";
                }
                return "";
            }
            catch
            {
            }
            return "";
        }
        /// <summary>
        /// Removes every occurrence of one string-table string. A null text throws inside and
        /// returns "". The doubled builder capacity leaves room for growth.
        /// </summary>
        private string StripNoiseCharacters(string text)
        {
            try
            {
                // The same string is removed in NormalizeHeaderValue.
                return CymeFen.ReplaceInBuilder(new StringBuilder(text, text.Length * 2), StringTable.LocalizedStrings.GetString(28612), "");
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// Drops one trailing character in place, so the caller's builder is changed. The builder
        /// must not be empty, because index Length - 1 is read first.
        /// </summary>
        private static string TrimTrailingChar(StringBuilder builder, char character)
        {
            if (builder[builder.Length - 1] == character)
            {
                builder.Length--;
            }
            return builder.ToString();
        }
        /// <summary>
        /// Unlike TrimTrailingChar, this leaves the builder unchanged and returns a new string
        /// without the first character. It also requires a non-empty builder.
        /// </summary>
        private static string TrimLeadingChar(StringBuilder builder, char character)
        {
            if (builder[0] == character)
            {
                return builder.ToString(1, builder.Length - 1);
            }
            return builder.ToString();
        }
        /// <summary>
        /// Trims every copy of character from both ends. The end is cut in place on the caller's
        /// builder, and the start is skipped in the returned string. Example: "xxabx" with 'x'
        /// gives start 2 and end 3, the builder becomes "xxab", and "ab" is returned.
        /// </summary>
        private static string TrimChar(StringBuilder builder, char character)
        {
            int num = 0;
            int num2 = builder.Length - 1;
            // If every character equals character, num stays 0 and num2 stays Length - 1, so the
            // text comes back unchanged rather than empty. An empty builder gives num2 = -1,
            // length 0 and "".
            for (int num3 = 0; num3 < builder.Length; num3++)
            {
                if (builder[num3] != character)
                {
                    num = num3;
                    break;
                }
            }
            for (int num4 = builder.Length - 1; num4 >= 0; num4--)
            {
                if (builder[num4] != character)
                {
                    num2 = num4;
                    break;
                }
            }
            // The builder is truncated after the last kept character, so ToString(num, Length -
            // num) spans exactly the kept range.
            builder.Length = num2 + 1;
            return builder.ToString(num, builder.Length - num);
        }
        /// <summary>
        /// Changes the builder passed in and returns its text. Callers that pass a new builder keep
        /// their original string unchanged.
        /// </summary>
        private static string ReplaceInBuilder(StringBuilder builder, string oldValue, string newValue)
        {
            builder.Replace(oldValue, newValue);
            return builder.ToString();
        }
        /// <summary>
        /// Turns a Windows file-time count, given as decimal text, into a formatted local date.
        /// Text of three characters or fewer, non-numeric text or an out-of-range count gives "".
        /// </summary>
        private static string FileTimeToString(string fileTimeText, string format)
        {
            try
            {
                // Only text longer than three characters is converted. For example, "0" returns ""
                // even though it is a valid count.
                if (fileTimeText.Length > 3)
                {
                    long num = Convert.ToInt64(fileTimeText);
                    DateTime dateTime = DateTime.MaxValue;
                    // long.MaxValue is formatted as DateTime.MaxValue instead of being passed to
                    // FromFileTime, which would throw for it.
                    if (!num.Equals(long.MaxValue))
                    {
                        // FromFileTime converts to local time, which is then written in the
                        // requested format.
                        dateTime = DateTime.FromFileTime(num);
                    }
                    return dateTime.ToString(format);
                }
                return "";
            }
            catch
            {
            }
            return "";
        }
        /// <summary>
        /// Regex.IsMatch throws ArgumentNullException for null text, and no catch is here, so the
        /// caller must handle it.
        /// </summary>
        private static bool IsMatchingPattern(string text)
        {
            return System.Text.RegularExpressions.Regex.IsMatch(text, StringTable.LocalizedStrings.GetString(34722));
        }
        /// <summary>
        /// Either replaces line-break strings with replacement, strips them along with one more
        /// string, or returns the body unchanged. The choice depends on markers in the body and in
        /// its first 20 characters.
        /// </summary>
        private static string CleanTextBody(string body, string replacement)
        {
            if (string.IsNullOrEmpty(body))
            {
                return "";
            }
            bool firstKindMarked = false;
            bool secondKindMarked = false;
            // The first flag is set when the first 20 lowercased characters contain one marker, or
            // the whole body contains another. Bodies shorter than 20 characters never set either
            // flag.
            if (body.Length >= 20)
            {
                string text = body.ToLower().Substring(0, 20);
                if (text.Contains(StringTable.LocalizedStrings.GetString(34766).ToLower()) || body.ToLower().Contains(StringTable.LocalizedStrings.GetString(34788).ToLower()))
                {
                    firstKindMarked = true;
                }
            }
            // The second flag looks only at the first 20 characters, for either of two markers.
            if (body.Length >= 20)
            {
                string text = body.ToLower().Substring(0, 20);
                if (text.Contains(StringTable.LocalizedStrings.GetString(34818).ToLower()) || text.Contains(StringTable.LocalizedStrings.GetString(34832).ToLower()))
                {
                    secondKindMarked = true;
                }
            }
            // With no flag set and neither marker found anywhere, each of the three break strings
            // is replaced by replacement, in order. Because of that order, a longer sequence is
            // replaced before its parts.
            if (!firstKindMarked && !body.ToLower().Contains(StringTable.LocalizedStrings.GetString(34844)) && !body.ToLower().Contains(StringTable.LocalizedStrings.GetString(34856)) && !secondKindMarked)
            {
                return body.Replace(StringTable.LocalizedStrings.GetString(11496), replacement).Replace(StringTable.LocalizedStrings.GetString(17340), replacement).Replace(StringTable.LocalizedStrings.GetString(28624), replacement);
            }
            // The second flag wins over the first. An extra string and all three break strings are
            // removed, and replacement is not used.
            if (secondKindMarked)
            {
                return body.Replace(StringTable.LocalizedStrings.GetString(34868), "").Replace(StringTable.LocalizedStrings.GetString(11496), "").Replace(StringTable.LocalizedStrings.GetString(17340), "").Replace(StringTable.LocalizedStrings.GetString(28624), "");
            }
            // A body that has only first-kind markers comes back untouched.
            return body;
        }
        /// <summary>
        /// Appends to values every distinct piece of text found after a value marker that follows
        /// one of two start markers. Each piece is followed by a separator. Exceptions are
        /// swallowed, so values keeps what was added before the failure.
        /// </summary>
        private static void ExtractDelimitedValues(string source, ref StringBuilder values)
        {
            try
            {
                int offset = 0;
                int length = source.Length;
                // Each pass cuts the text at the marker, and the next pass cuts it again at offset,
                // the position of the value just read in that cut text. The loop ends when no
                // further marker or value is found.
                while (offset < length)
                {
                    // length is the original length and never shrinks. When offset goes past the
                    // end of the already-shortened source, Substring throws and the catch ends the
                    // loop.
                    source = source.Substring(offset);
                    int markerIndex = source.ToLower().IndexOf(StringTable.LocalizedStrings.GetString(34878).ToLower());
                    // A marker at index 0 is not taken, because the test is > 0 rather than >= 0.
                    // The second marker is then tried, and the loop stops if neither is found past
                    // the start.
                    if (markerIndex > 0)
                    {
                        source = source.Substring(markerIndex + StringTable.LocalizedStrings.GetString(34878).Length);
                    }
                    else
                    {
                        markerIndex = source.ToLower().IndexOf(StringTable.LocalizedStrings.GetString(34944).ToLower());
                        if (markerIndex <= 0)
                        {
                            break;
                        }
                        source = source.Substring(markerIndex + StringTable.LocalizedStrings.GetString(34944).Length);
                    }
                    // The value marker must also come after the start, or the loop stops.
                    int valueIndex = source.ToLower().IndexOf(StringTable.LocalizedStrings.GetString(34974));
                    if (valueIndex <= 0)
                    {
                        break;
                    }
                    string value = source.Substring(valueIndex + StringTable.LocalizedStrings.GetString(34974).Length);
                    // A value is kept only when its terminator is found after the first character.
                    // Otherwise offset becomes the value marker's index, and the next pass looks
                    // again from there.
                    int endIndex = value.ToLower().IndexOf(StringTable.LocalizedStrings.GetString(2124));
                    if (endIndex > 0)
                    {
                        value = value.Substring(0, endIndex);
                        // valueIndex becomes the position of the terminator in the cut text, so
                        // the next pass starts at the end of this value.
                        valueIndex = valueIndex + StringTable.LocalizedStrings.GetString(34974).Length + endIndex;
                        // The duplicate check is case-insensitive and includes the separator, so
                        // "ab" is not blocked by a stored "cab" followed by the separator. Stored
                        // text keeps its original case.
                        if (!string.IsNullOrEmpty(value) && !values.ToString().ToLower().Contains(value.ToLower() + StringTable.LocalizedStrings.GetString(11140)))
                        {
                            values.Append(value);
                            values.Append(StringTable.LocalizedStrings.GetString(11140));
                        }
                    }
                    // offset is relative to the already-cut source, so each pass moves forward
                    // from the last value read.
                    offset = valueIndex;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Copies all of source into destination starting at offset. A null source is skipped. If
        /// destination has fewer than offset + source.Length bytes, BlockCopy throws and the
        /// exception is swallowed.
        /// </summary>
        private static void CopyBytes(byte[] source, ref byte[] destination, int offset)
        {
            try
            {
                if (source != null)
                {
                    int num = source.Length;
                    Buffer.BlockCopy(source, 0, destination, offset, num);
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }
        /// <summary>
        /// Parses hex text and reverses its byte order, returning 0 when parsing fails, for example
        /// on more than eight digits. Example on a little-endian machine: "01020304" is parsed as
        /// 0x01020304 and returned as 0x04030201.
        /// </summary>
        private static uint ParseHexUInt32(string hexText)
        {
            uint num = 0u;
            try
            {
                int num2 = int.Parse(hexText, System.Globalization.NumberStyles.HexNumber);
                byte[] bytes = BitConverter.GetBytes(num2);
                // GetBytes uses machine byte order, so the reversal swaps the order only relative
                // to that platform.
                Array.Reverse(bytes);
                num = BitConverter.ToUInt32(bytes, 0);
                return num;
            }
            catch
            {
            }
            return num;
        }
        /// <summary>
        /// Copies the raw UTF-16 code units, two bytes per char in machine byte order. No encoder
        /// is used, so unpaired surrogates pass through as they are.
        /// </summary>
        private byte[] GetStringBytes(string text)
        {
            byte[] array = new byte[text.Length * 2];
            Buffer.BlockCopy(text.ToCharArray(), 0, array, 0, array.Length);
            return array;
        }
        /// <summary>
        /// Maps a content type to an extension string by trying pairs of substrings in order, so
        /// the first matching group wins. Matching is case-sensitive, a null contentType throws,
        /// and anything unmatched gets the same default as the initial value.
        /// </summary>
        private string GuessFileExtension(string contentType)
        {
            string text = StringTable.LocalizedStrings.GetString(34990);
            if (contentType.Contains(StringTable.LocalizedStrings.GetString(4128)) || contentType.Contains(StringTable.LocalizedStrings.GetString(4544)))
            {
                text = StringTable.LocalizedStrings.GetString(4108);
            }
            else
            {
                if (contentType.Contains(StringTable.LocalizedStrings.GetString(28362)) || contentType.Contains(StringTable.LocalizedStrings.GetString(28388)))
                {
                    text = StringTable.LocalizedStrings.GetString(4182);
                }
                else
                {
                    if (contentType.Contains(StringTable.LocalizedStrings.GetString(4366)) || contentType.Contains(StringTable.LocalizedStrings.GetString(4518)))
                    {
                        text = StringTable.LocalizedStrings.GetString(35002);
                    }
                    else
                    {
                        if (contentType.Contains(StringTable.LocalizedStrings.GetString(25284)) || contentType.Contains(StringTable.LocalizedStrings.GetString(25312)))
                        {
                            text = StringTable.LocalizedStrings.GetString(7102);
                        }
                        else
                        {
                            if (contentType.Contains(StringTable.LocalizedStrings.GetString(4252)) || contentType.Contains(StringTable.LocalizedStrings.GetString(4578)) || contentType.Contains(StringTable.LocalizedStrings.GetString(35022)) || contentType.Contains(StringTable.LocalizedStrings.GetString(35056)))
                            {
                                text = StringTable.LocalizedStrings.GetString(35090);
                            }
                            else
                            {
                                if (contentType.Contains(StringTable.LocalizedStrings.GetString(4298)) || contentType.Contains(StringTable.LocalizedStrings.GetString(4598)))
                                {
                                    text = StringTable.LocalizedStrings.GetString(4286);
                                }
                                else
                                {
                                    text = StringTable.LocalizedStrings.GetString(34990);
                                }
                            }
                        }
                    }
                }
            }
            return text;
        }
        /// <summary>
        /// Any exception from DecodeMimeHeader turns into "". The charset argument does not reach
        /// the decoder.
        /// </summary>
        private static string DecodeSafely(string text, string charset)
        {
            try
            {
                return DecodeMimeHeader(text);
            }
            catch
            {
            }
            return "";
        }

        /// <summary>
        /// Decodes one encoded word. Text without the expected start and end strings comes back
        /// unchanged. A letter other than b or q gives "". An unknown charset or invalid Base64
        /// throws to the caller.
        /// </summary>
        private static string DecodeMimeWord(string encodedWord)
        {
            StringBuilder stringBuilder = new StringBuilder();
            if (!encodedWord.StartsWith(StringTable.LocalizedStrings.GetString(35104)))
            {
                return encodedWord;
            }
            if (!encodedWord.EndsWith(StringTable.LocalizedStrings.GetString(35112)))
            {
                return encodedWord;
            }
            // The charset name runs from index 2 to the next separator after it. If no separator
            // exists, IndexOf gives -1, the length is negative and Substring throws.
            string text = encodedWord.Substring(2, encodedWord.IndexOf(StringTable.LocalizedStrings.GetString(11338), 2) - 2);
            Encoding encoding = Encoding.ASCII;
            // An empty charset name falls back to ASCII.
            if (!string.IsNullOrEmpty(text))
            {
                encoding = Encoding.GetEncoding(text);
            }
            // Offsets follow from the charset length. With a five-letter name, the encoding letter
            // is at index 8 and the payload starts at index 10, after a separator at 9.
            char ch = encodedWord[text.Length + 3];
            int startIndex = text.Length + 5;
            char c = char.ToLowerInvariant(ch);
            char c2 = c;
            if (c2 != 'b')
            {
                if (c2 == 'q')
                {
                    stringBuilder.Append(DecodeQuotedPrintableBytes(encoding, encodedWord, startIndex, true));
                }
            }
            else
            {
                // The payload excludes the last two characters, which are the closing string
                // already checked by EndsWith.
                string s = encodedWord.Substring(startIndex, encodedWord.Length - startIndex - 2);
                byte[] bytes = Convert.FromBase64String(s);
                string @string = encoding.GetString(bytes);
                stringBuilder.Append(@string);
            }
            return stringBuilder.ToString();
        }
        /// <summary>
        /// Always returns true. Its only output is normalized, which is set to "" when any step
        /// throws, including for an empty value, where index 0 does not exist.
        /// </summary>
        private static bool NormalizeHeaderValue(string value, ref string normalized)
        {
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.Append(value);
                normalized = stringBuilder.ToString();
                // The space test and the '\0' test below both read the original first character.
                // Only one of them can match, so at most one leading character is removed by these
                // two tests.
                if (stringBuilder[0] == ' ')
                {
                    normalized = normalized.Remove(0, 1);
                }
                if (stringBuilder[0] == '\0')
                {
                    normalized = normalized.Remove(0, 1);
                }
                // A leading copy of the noise string is removed, and then every remaining copy is
                // removed as in StripNoiseCharacters. This throws when normalized is empty, which
                // gives "".
                if (normalized.Substring(0, 1) == StringTable.LocalizedStrings.GetString(28612))
                {
                    normalized = normalized.Remove(0, 1);
                }
                normalized = CymeFen.ReplaceInBuilder(new StringBuilder(normalized, normalized.Length * 2), StringTable.LocalizedStrings.GetString(28612), "");
                string a = string.Empty;
                // When the last six characters, lowercased, equal one string-table entry, another
                // entry is appended to the value.
                if (normalized.Length >= 6)
                {
                    a = normalized.Substring(normalized.Length - 6);
                    if (a.ToLower() == StringTable.LocalizedStrings.GetString(35120))
                    {
                        normalized = normalized + StringTable.LocalizedStrings.GetString(11152);
                    }
                }
                return true;
            }
            catch
            {
                normalized = string.Empty;
                return true;
            }
        }
        /// <summary>
        /// Deletes a file when the path is non-empty and the file exists. Failures such as a locked
        /// file or missing rights are swallowed, and the caller gets no signal.
        /// </summary>
        private static void DeleteIfExists(string path)
        {
            try
            {
                if (!string.IsNullOrEmpty(path) && File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Moves sourcePath onto targetPath. The return value is false only when something throws.
        /// </summary>
        private static bool ReplaceFile(string sourcePath, string targetPath)
        {
            try
            {
                if (!string.IsNullOrEmpty(sourcePath))
                {
                    if (!string.IsNullOrEmpty(targetPath))
                    {
                        // File.Move throws if the target exists, so the target is deleted first.
                        // DeleteIfExists swallows failures, so a target that cannot be deleted
                        // makes the Move throw and the method return false.
                        if (File.Exists(targetPath))
                        {
                            CymeFen.DeleteIfExists(targetPath);
                        }
                        // A missing source still returns true. In that case an existing target has
                        // already been deleted and nothing replaces it.
                        if (File.Exists(sourcePath))
                        {
                            File.Move(sourcePath, targetPath);
                        }
                    }
                }
                return true;
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// Returns the first capture group of the first match. A pattern with no match, or without
        /// a group, gives "" through an empty Group.
        /// </summary>
        private string MatchGroupValue(string input, string pattern)
        {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(pattern);
            System.Text.RegularExpressions.Match match = regex.Match(input);
            return match.Groups[1].ToString();
        }
        /// <summary>
        /// Only text containing either marker is passed to RichTextStripper. Other text is returned
        /// as is, and null text or a stripper exception gives "".
        /// </summary>
        private static string StripRichText(string text)
        {
            try
            {
                if (text.ToLower().Contains(StringTable.LocalizedStrings.GetString(35136)) || text.ToLower().Contains(StringTable.LocalizedStrings.GetString(35152)))
                {
                    return RichTextStripper.StripRichTextFormat(text);
                }
                return text;
            }
            catch
            {
            }
            return "";
        }

        /// <summary>
        /// Cancellation is cooperative. stopRequested and CancelAsync only ask the worker to stop,
        /// while the alert closes at once whether or not a worker exists.
        /// </summary>
        private void OnAlertCanceled(object sender, EventArgs e)
        {
            if (this.loadWorker != null && this.loadWorker.WorkerSupportsCancellation)
            {
                this.stopRequested = true;
                this.loadWorker.CancelAsync();
            }
            this.progressAlert.Close();
        }
        /// <summary>
        /// Loads the messages of the tree node that was clicked into the list view, on a new
        /// background worker with a progress alert.
        /// </summary>
        private void OnFolderSelected(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            // While a folder is still loading, another selection is ignored.
            if (this.loadWorker != null && this.loadWorker.IsBusy)
                return;
            this.stopRequested = false;
            // Only two export modes react to a selection, and each picks its own root path. In any
            // other mode a click does nothing.
            if (this.ExportMode == StringTable.LocalizedStrings.GetString(5388) || this.ExportMode == StringTable.LocalizedStrings.GetString(5536))
            {
                try
                {
                    if (this.ExportMode == StringTable.LocalizedStrings.GetString(5388))
                    {
                        this.activeRootPath = this.PrimaryOstPath;
                    }
                    else
                    {
                        this.activeRootPath = this.alternateRootPath;
                    }
                    System.Windows.Forms.TreeNode selectedNode = this.folderTree.SelectedNode;
                    string fullPath = "";
                    this.pendingPath = "";
                    fullPath = selectedNode.FullPath;
                    // The relative path is the tree path with every occurrence of the root path
                    // removed.
                    this.selectedRelativePath = fullPath.Replace(this.activeRootPath, "");
                    this.selectedFolder = null;
                    // The folder is matched by its exact FullPath. If nothing matches,
                    // selectedFolder stays null and the click does nothing more.
                    foreach (clsFolderList current in this.folderList)
                    {
                        if (current.FullPath == selectedNode.FullPath)
                        {
                            this.selectedFolder = current;
                            break;
                        }
                    }
                    if (this.selectedFolder != null)
                    {
                        // The list view and the shared header and message lists are reset before
                        // loading, so results from the previously selected folder do not mix with
                        // the new ones.
                        this.messageListView.ClearObjects();
                        this.selectedContainerClass = this.selectedFolder.folderInfo.ContainerClass;
                        this.tempMessageHeaderList = new List<ExMailHeaderClass>();
                        this.mapiMessages = new List<MapiMessage>();
                        this.selectedFolder.MessageHeaderList = null;
                        if (this.selectedFolder.MessageHeaderList == null)
                        {
                            // A new worker is created for each selection, so the IsBusy test below
                            // is false on the new object. The earlier IsBusy guard is what blocks
                            // a second load.
                            this.loadWorker = new System.ComponentModel.BackgroundWorker();
                            this.loadWorker.WorkerReportsProgress = true;
                            this.loadWorker.WorkerSupportsCancellation = true;
                            // The worker runs background_DoWork, reports through
                            // ReportExportProgress and finishes in OnExportCompleted. Progress
                            // requires WorkerReportsProgress, and cancellation requires
                            // WorkerSupportsCancellation.
                            this.loadWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.background_DoWork);
                            this.loadWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.OnExportCompleted);
                            this.loadWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.ReportExportProgress);
                            // The alert is shown before the worker starts, so its Canceled handler
                            // is attached by the time work begins.
                            if (!this.loadWorker.IsBusy)
                            {
                                this.progressAlert = new AlertForm();
                                this.progressAlert.prSourcePath = StringTable.LocalizedStrings.GetString(28056) + this.activeRootPath;
                                this.progressAlert.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                                this.progressAlert.Canceled += new EventHandler<EventArgs>(this.OnAlertCanceled);
                                this.progressAlert.Show();
                                this.loadWorker.RunWorkerAsync();
                            }
                        }
                        else
                        {
                            this.navigationBar.Enabled = false;
                            this.messageListView.AddObjects(this.selectedFolder.MessageHeaderList);
                            this.navigationBar.Enabled = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message.ToString());
                }
            }
        }
        /// <summary>
        /// Disables navigation, imports the messages of selectedFolder, then re-enables the folder
        /// tree. The controls are touched through Invoke when called off the UI thread.
        /// </summary>
        private void ImportFolderWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {

            // InvokeRequired is true on a worker thread. Setting Enabled directly from there would
            // cross threads, so the change is sent to the UI thread.
            bool invokeRequired = this.folderTree.InvokeRequired;
            if (invokeRequired)
            {
                this.folderTree.Invoke(new System.Windows.Forms.MethodInvoker(this.DisableNavigation));
            }
            else
            {
                this.navigationBar.Enabled = false;
            }
            // Reads selectedFolder as set by OnFolderSelected, so the selection must be made
            // before this runs.
            this.ImportFolderMessages(this.selectedFolder);
            if (this.folderTree.InvokeRequired)
            {
                // Navigation is disabled at the start, but the tree is re-enabled at the end, so
                // each step goes through a separate method.
                this.folderTree.Invoke(new System.Windows.Forms.MethodInvoker(this.EnableFolderTree));
            }
            else
            {
                this.folderTree.Enabled = true;
            }
        }

    }
}
