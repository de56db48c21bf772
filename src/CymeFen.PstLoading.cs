/*
 * Loads a PST mailbox file into the form's folder tree and records each folder it reaches in
 * folderList, and adds small helpers for decoding bytes, choosing text encodings and matching text
 * patterns. LoadPstFile adds a node for the file, applies the Aspose.Email license, opens the
 * storage and walks the root's subfolders. AddSubFolders then recurses depth first, so each folder
 * it reaches gets a checked tree node and a clsFolderList entry holding its FolderInfo, node and
 * full path. Off the window's thread, node creation is handed to helper objects run through
 * Invoke, and a shared FolderSelectContext carries the file node between them. An error at one
 * folder is swallowed, so the walk goes on with its next sibling.
 */
using Aspose.Email;
using Aspose.Email.Storage.Pst;
using href.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.Versioning;
using System.Security;
using System.Security.Permissions;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace CymeFen
{
    public partial class CymeFen : Form
    {
        /// <summary>
        /// Clears the caller's list and refills it with 84 string-table values in a fixed order.
        /// Some keys repeat (28456, 28464, 28432, 28440 and others), so the list holds duplicates
        /// and only position tells entries apart. The whole array is built before anything is
        /// added, so if a lookup throws, the list is left empty rather than half filled.
        /// </summary>
        private static void PopulateStrings(ref List<string> header_by_email)
        {
            try
            {
                header_by_email.Clear();
                string[] strArray = new string[84]
                {
          StringTable.LocalizedStrings.GetString(28414),
          StringTable.LocalizedStrings.GetString(28422),
          StringTable.LocalizedStrings.GetString(28432),
          StringTable.LocalizedStrings.GetString(28440),
          StringTable.LocalizedStrings.GetString(28448),
          StringTable.LocalizedStrings.GetString(28456),
          StringTable.LocalizedStrings.GetString(28464),
          StringTable.LocalizedStrings.GetString(28472),
          StringTable.LocalizedStrings.GetString(28480),
          StringTable.LocalizedStrings.GetString(28488),
          StringTable.LocalizedStrings.GetString(28456),
          StringTable.LocalizedStrings.GetString(28496),
          StringTable.LocalizedStrings.GetString(28504),
          StringTable.LocalizedStrings.GetString(28512),
          StringTable.LocalizedStrings.GetString(28520),
          StringTable.LocalizedStrings.GetString(28528),
          StringTable.LocalizedStrings.GetString(28464),
          StringTable.LocalizedStrings.GetString(28536),
          StringTable.LocalizedStrings.GetString(28544),
          StringTable.LocalizedStrings.GetString(28550),
          StringTable.LocalizedStrings.GetString(28556),
          StringTable.LocalizedStrings.GetString(28564),
          StringTable.LocalizedStrings.GetString(28574),
          StringTable.LocalizedStrings.GetString(28582),
          StringTable.LocalizedStrings.GetString(2124),
          StringTable.LocalizedStrings.GetString(28590),
          StringTable.LocalizedStrings.GetString(28598),
          StringTable.LocalizedStrings.GetString(11308),
          StringTable.LocalizedStrings.GetString(11248),
          StringTable.LocalizedStrings.GetString(28606),
          StringTable.LocalizedStrings.GetString(28612),
          StringTable.LocalizedStrings.GetString(28618),
          StringTable.LocalizedStrings.GetString(17392),
          StringTable.LocalizedStrings.GetString(28624),
          StringTable.LocalizedStrings.GetString(28630),
          StringTable.LocalizedStrings.GetString(28636),
          StringTable.LocalizedStrings.GetString(28642),
          StringTable.LocalizedStrings.GetString(28650),
          StringTable.LocalizedStrings.GetString(28656),
          StringTable.LocalizedStrings.GetString(28664),
          StringTable.LocalizedStrings.GetString(28672),
          StringTable.LocalizedStrings.GetString(28680),
          StringTable.LocalizedStrings.GetString(28574),
          StringTable.LocalizedStrings.GetString(28686),
          StringTable.LocalizedStrings.GetString(28694),
          StringTable.LocalizedStrings.GetString(28704),
          StringTable.LocalizedStrings.GetString(28712),
          StringTable.LocalizedStrings.GetString(28718),
          StringTable.LocalizedStrings.GetString(28724),
          StringTable.LocalizedStrings.GetString(28730),
          StringTable.LocalizedStrings.GetString(28736),
          StringTable.LocalizedStrings.GetString(28742),
          StringTable.LocalizedStrings.GetString(28750),
          StringTable.LocalizedStrings.GetString(28756),
          StringTable.LocalizedStrings.GetString(28762),
          StringTable.LocalizedStrings.GetString(28768),
          StringTable.LocalizedStrings.GetString(28774),
          StringTable.LocalizedStrings.GetString(28780),
          StringTable.LocalizedStrings.GetString(28788),
          StringTable.LocalizedStrings.GetString(11152),
          StringTable.LocalizedStrings.GetString(28794),
          StringTable.LocalizedStrings.GetString(28800),
          StringTable.LocalizedStrings.GetString(28808),
          StringTable.LocalizedStrings.GetString(28814),
          StringTable.LocalizedStrings.GetString(28794),
          StringTable.LocalizedStrings.GetString(28820),
          StringTable.LocalizedStrings.GetString(11338),
          StringTable.LocalizedStrings.GetString(11332),
          StringTable.LocalizedStrings.GetString(11230),
          StringTable.LocalizedStrings.GetString(11146),
          StringTable.LocalizedStrings.GetString(28432),
          StringTable.LocalizedStrings.GetString(28440),
          StringTable.LocalizedStrings.GetString(28828),
          StringTable.LocalizedStrings.GetString(28836),
          StringTable.LocalizedStrings.GetString(28844),
          StringTable.LocalizedStrings.GetString(28724),
          StringTable.LocalizedStrings.GetString(28850),
          StringTable.LocalizedStrings.GetString(11284),
          StringTable.LocalizedStrings.GetString(28858),
          StringTable.LocalizedStrings.GetString(28866),
          StringTable.LocalizedStrings.GetString(28872),
          StringTable.LocalizedStrings.GetString(28880),
          StringTable.LocalizedStrings.GetString(28866),
          StringTable.LocalizedStrings.GetString(9388)
                };
                foreach (string str in strArray)
                    header_by_email.Add(str);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Takes an encrypted, compressed license text from the string table, reverses it and
        /// passes the resulting UTF-8 bytes to Aspose.Email.License.SetLicense. Any failure is
        /// swallowed, so no license is set and the caller gets no error.
        /// </summary>
        private void ApplyLicense()
        {
            try
            {
                try
                {
                    string license = StringTable.LocalizedStrings.GetString(28888);
                    FileInfo fileInfo = new FileInfo(Application.StartupPath + StringTable.LocalizedStrings.GetString(34268));
                    // The timestamp parts are joined without zero padding, so month 1 with day 12
                    // gives "112", the same digits as month 11 with day 2.
                    string str = fileInfo.LastWriteTimeUtc.Year.ToString() + fileInfo.LastWriteTimeUtc.Month.ToString() + fileInfo.LastWriteTimeUtc.Day.ToString() + fileInfo.LastWriteTimeUtc.Hour.ToString() + fileInfo.LastWriteTimeUtc.Minute.ToString() + fileInfo.LastWriteTimeUtc.Second.ToString();

                    str = str.Replace(StringTable.LocalizedStrings.GetString(11230), "");
                    str = str.Replace(StringTable.LocalizedStrings.GetString(1374), "");
                    str = str.Replace(StringTable.LocalizedStrings.GetString(19702), "");

                    Aspose.Email.License objLic = new Aspose.Email.License();
                    // The steps must run in this order: the stored text is decrypted first and
                    // only then decompressed.
                    license = DecompressBase64(DecryptBase64Aes(license));
                    Stream stream = new MemoryStream(Encoding.UTF8.GetBytes(license));
                    // A MemoryStream made from a byte array already starts at position 0, so the
                    // seek only states that SetLicense reads from the start.
                    stream.Seek(0, SeekOrigin.Begin);
                    objLic.SetLicense(stream);
                    stream.Close();
                }
                catch
                {
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds the tree for one PST file. If the file does not exist, no node is added and only
        /// the final select-and-expand step runs, with a null node. The storage is kept in the
        /// personalStorage field but is disposed when the using block ends.
        /// </summary>
        private void LoadPstFile(string filename)
        {
            var selectContext = new FolderSelectContext();
            selectContext.filename = filename;
            selectContext.form = this;
            selectContext.Node = null;
            if (File.Exists(selectContext.filename))
            {
                var nodeCreator = new FileNodeCreator();
                nodeCreator.context = selectContext;
                nodeCreator.imageIndex = 0;
                // On a worker thread the file node is added through nodeCreator.AddNamedNode on
                // the tree's thread; otherwise it is added here and stored in selectContext.Node,
                // which the folder loop below uses as the parent.
                if (this.folderTree.InvokeRequired)
                {
                    folderTree.Invoke(new MethodInvoker(nodeCreator.AddNamedNode));
                }
                else
                    selectContext.Node = this.folderTree.Nodes.Add(selectContext.filename);
                // An error opening or reading the file is shown on the window's thread, and a bad
                // file leaves only the file node in the tree.
                try
                {
                    // The license is applied again on every load, before the file is opened.
                    this.ApplyLicense();
                    using (var pst = this.personalStorage = PersonalStorage.FromFile(selectContext.filename))
                    {
                        // Only the root's direct subfolders are handled here; deeper levels come
                        // from AddSubFolders.
                        var folderInfoCollection = personalStorage.RootFolder.GetSubFolders();
                        using (var enumerator = folderInfoCollection.GetEnumerator())
                        {
                            // One holder is reused for every folder. Invoke waits for the delegate
                            // to finish, so the delegate always reads the current folder before
                            // the next MoveNext replaces it.
                            var folderHolder = new FolderInfoHolder();
                            while (enumerator.MoveNext())
                            {
                                folderHolder.folderInfo = enumerator.Current;
                                try
                                {
                                    {
                                        var nodeAdder = new FolderNodeAdder();
                                        nodeAdder.folderHolder = folderHolder;
                                        nodeAdder.imageContext = nodeCreator;
                                        nodeAdder.selectContext = selectContext;
                                        nodeAdder.tempNode = null;
                                        nodeAdder.countmessage = folderHolder.folderInfo.ContentCount;
                                        if (this.folderTree.InvokeRequired)
                                        {
                                            folderTree.Invoke(new MethodInvoker(nodeAdder.AddFolderNodeWithCount));
                                        }
                                        else
                                        {
                                            // The computed index is stored on nodeCreator, which
                                            // the invoked path also reads through
                                            // nodeAdder.imageContext.
                                            nodeCreator.imageIndex = this.GetFolderImageIndex(folderHolder.folderInfo.DisplayName, folderHolder.folderInfo.ContainerClass);
                                            // DisplayName serves as both key and text, and the
                                            // same image index is used for the normal and the
                                            // selected state.
                                            nodeAdder.tempNode = selectContext.Node.Nodes.Add(folderHolder.folderInfo.DisplayName, folderHolder.folderInfo.DisplayName, nodeCreator.imageIndex, nodeCreator.imageIndex);
                                            nodeAdder.tempNode.Checked = true;
                                            // A count of zero leaves the bare folder name.
                                            // Otherwise the name is followed by the table pieces
                                            // 11266 and 11272 around the number, so a folder with
                                            // 12 items shows its name, the first piece, "12", then
                                            // the second piece.
                                            if (nodeAdder.countmessage != 0)
                                            {
                                                nodeAdder.tempNode.Text = nodeAdder.tempNode.Text + StringTable.LocalizedStrings.GetString(11266) + nodeAdder.countmessage.ToString() + StringTable.LocalizedStrings.GetString(11272);
                                            }
                                        }
                                        // This needs nodeAdder.tempNode to be set by either path.
                                        // If it is null, reading FullPath throws, the catch below
                                        // skips the folder, and none of its subfolders are added.
                                        var clsFolderList = new clsFolderList();
                                        clsFolderList.folderInfo = folderHolder.folderInfo;
                                        clsFolderList.TreeNode = nodeAdder.tempNode;
                                        clsFolderList.FullPath = nodeAdder.tempNode.FullPath;
                                        folderList.Add(clsFolderList);
                                        // Recursion adds the whole subtree under this node before
                                        // the loop moves to the next top-level folder.
                                        this.AddSubFolders(personalStorage, folderHolder.folderInfo, nodeAdder.tempNode);
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
                catch (Exception error)
                {
                    // The message box is raised through Invoke so it appears on the tree's thread,
                    // whichever thread is loading.
                    this.folderTree.Invoke(new MethodInvoker(() => MessageBox.Show(error.Message)));
                }
            }
            // Runs whether the load succeeded, failed or the file was missing.
            if (this.folderTree.InvokeRequired)
            {
                folderTree.Invoke(new MethodInvoker(selectContext.SelectAndExpandFolder));
            }
            else
            {
                // Resets the progress bar, expands every node, selects the file node and clears
                // the status text.
                this.progressBar.Value = 0;
                this.folderTree.ExpandAll();
                this.folderTree.SelectedNode = selectContext.Node;
                this.statusStrip.Text = "";
            }
        }

        /// <summary>
        /// Maps a folder to an image index. Each check is tried in order and the first match wins,
        /// so a folder named as key 28198 gets 3 even if its container class would match a later
        /// rule. A folder that matches nothing gets 0. ContainerClass must not be null once the
        /// checks reach the first Contains call, or the method throws; the callers catch that and
        /// skip the folder.
        /// </summary>
        private int GetFolderImageIndex(string name_folder, string ContainerClass)
        {
            int num = 0;
            if (name_folder == StringTable.LocalizedStrings.GetString(28172) || name_folder == StringTable.LocalizedStrings.GetString(34306))
                num = 5;
            else if (name_folder == StringTable.LocalizedStrings.GetString(28186) || name_folder == StringTable.LocalizedStrings.GetString(10692))
                num = 12;
            else if (name_folder == StringTable.LocalizedStrings.GetString(28198))
                num = 3;
            else if (name_folder == StringTable.LocalizedStrings.GetString(28242))
                num = 8;
            else if (name_folder == StringTable.LocalizedStrings.GetString(4412))
                num = 2;
            else if (name_folder == StringTable.LocalizedStrings.GetString(28262))
                num = 10;
            else if (name_folder == StringTable.LocalizedStrings.GetString(10716))
                num = 6;
            else if (name_folder == StringTable.LocalizedStrings.GetString(4426) || ContainerClass.Contains(StringTable.LocalizedStrings.GetString(4366)) || ContainerClass.Contains(StringTable.LocalizedStrings.GetString(4518)))
                num = 4;
            else if (name_folder == StringTable.LocalizedStrings.GetString(4446) || ContainerClass.Contains(StringTable.LocalizedStrings.GetString(4128)) || ContainerClass.Contains(StringTable.LocalizedStrings.GetString(4544)))
                num = 3;
            else if (name_folder == StringTable.LocalizedStrings.GetString(4272) || ContainerClass.Contains(StringTable.LocalizedStrings.GetString(4298)) || ContainerClass.Contains(StringTable.LocalizedStrings.GetString(4598)))
                num = 9;
            else if (name_folder == StringTable.LocalizedStrings.GetString(4466) || ContainerClass.Contains(StringTable.LocalizedStrings.GetString(28362)) || ContainerClass.Contains(StringTable.LocalizedStrings.GetString(28388)))
                num = 7;
            else if (name_folder == StringTable.LocalizedStrings.GetString(27960))
                num = 0;
            else if (name_folder == StringTable.LocalizedStrings.GetString(28300) || name_folder == StringTable.LocalizedStrings.GetString(28284) || name_folder == StringTable.LocalizedStrings.GetString(4228) || ContainerClass.Contains(StringTable.LocalizedStrings.GetString(4252)) || ContainerClass.Contains(StringTable.LocalizedStrings.GetString(4578)))
                num = 13;
            else if (name_folder == StringTable.LocalizedStrings.GetString(28318))
                num = 0;
            else if (name_folder == StringTable.LocalizedStrings.GetString(28338))
                num = 0;
            else if (name_folder == StringTable.LocalizedStrings.GetString(3964))
                num = 0;
            else
                num = 0;
            return num;
        }

        /// <summary>
        /// Adds every subfolder of _node_folder under node t, recursing depth first, so call depth
        /// follows folder nesting depth. An error at one child skips that child and its subtree,
        /// and the outer catch covers a failure to list the subfolders at all. The _pst_file
        /// argument is only passed down to the next level.
        /// </summary>
        private void AddSubFolders(PersonalStorage _pst_file, FolderInfo _node_folder, TreeNode t)
        {
            var parentHolder = new ParentNodeHolder();
            parentHolder.Node = t;
            parentHolder.form = this;
            try
            {
                var iconHolder = new FolderIconHolder();
                // The starting value 10 is replaced for each child before the direct path uses it.
                iconHolder.imageIndex = 10;
                var folderInfoCollection = _node_folder.GetSubFolders();
                using (var enumerator = folderInfoCollection.GetEnumerator())
                {
                    // One container is reused for every child, as in LoadPstFile; the synchronous
                    // Invoke keeps the delegate on the current folder.
                    var folderContainer = new FolderInfoContainer();
                    while (enumerator.MoveNext())
                    {
                        folderContainer.folderInfo = enumerator.Current;
                        try
                        {
                            var nodeAdder = new FolderNodeWithCountAdder();
                            nodeAdder.folderContainer = folderContainer;
                            nodeAdder.imageHolder = iconHolder;
                            nodeAdder.parentHolder = parentHolder;
                            nodeAdder.tempNode = null;
                            // The item count is read once here and shared with the invoked
                            // delegate through nodeAdder.
                            nodeAdder.countmessage = folderContainer.folderInfo.ContentCount;
                            if (this.folderTree.InvokeRequired)
                            {
                                folderTree.Invoke(new MethodInvoker(nodeAdder.AddFolderNodeWithMessageCount));
                            }
                            else
                            {
                                iconHolder.imageIndex = this.GetFolderImageIndex(folderContainer.folderInfo.DisplayName, folderContainer.folderInfo.ContainerClass);
                                nodeAdder.tempNode = parentHolder.Node.Nodes.Add(folderContainer.folderInfo.DisplayName, folderContainer.folderInfo.DisplayName, iconHolder.imageIndex, iconHolder.imageIndex);
                                nodeAdder.tempNode.Checked = true;
                                if (nodeAdder.countmessage != 0)
                                {
                                    nodeAdder.tempNode.Text = nodeAdder.tempNode.Text + StringTable.LocalizedStrings.GetString(11266) + nodeAdder.countmessage.ToString() + StringTable.LocalizedStrings.GetString(11272);
                                }
                            }

                            {
                                // The entry is recorded before recursing, so a parent always
                                // appears in folderList ahead of its children.
                                var clsFolderList = new clsFolderList();
                                clsFolderList.folderInfo = folderContainer.folderInfo;
                                clsFolderList.TreeNode = nodeAdder.tempNode;
                                clsFolderList.FullPath = nodeAdder.tempNode.FullPath;
                                folderList.Add(clsFolderList);
                                this.AddSubFolders(_pst_file, folderContainer.folderInfo, nodeAdder.tempNode);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Formats each byte with the table's format string, one call per byte; the builder is
        /// sized at two characters per byte. Null input gives null and an empty array gives "".
        /// </summary>
        internal static string BytesToHex(byte[] values)
        {
            if (values == null)
                return (string)null;
            var stringBuilder = new StringBuilder(values.Length * 2);
            for (int index = 0; index < values.Length; ++index)
            {
                byte num = values[index];
                stringBuilder.AppendFormat(StringTable.LocalizedStrings.GetString(10772), (object)num);
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Reads the first eight bytes as an Int64 in the machine's byte order and puts the table
        /// prefix in front. Extra bytes are ignored; fewer than eight make ToInt64 throw, which
        /// returns "". Null input gives null.
        /// </summary>
        internal static string BytesToInt64Text(byte[] values)
        {
            if (values == null)
                return (string)null;
            try
            {
                return StringTable.LocalizedStrings.GetString(10788) + BitConverter.ToInt64(values, 0).ToString();
            }
            catch
            {
            }
            return "";
        }

        /// <summary>
        /// Decodes the bytes as UTF-16 little-endian; null input gives null.
        /// </summary>
        internal static string DecodeUnicode(byte[] values)
        {
            if (values == null)
                return (string)null;
            return Encoding.Unicode.GetString(values);
        }

        /// <summary>
        /// Null input gives null, and a decoding failure gives "" rather than an exception.
        /// </summary>
        internal static string DecodeUtf8(byte[] values)
        {
            try
            {
                if (values == null)
                    return (string)null;
                string str = Encoding.UTF8.GetString(values);
                return str;
            }
            catch
            {
            }
            return "";
        }

        /// <summary>
        /// Parses the text as base-16 into an Int32, then formats each of its four bytes, in the
        /// machine's byte order, with the table format. "1A2B" is 6699, which on a little-endian
        /// machine yields the bytes 2B, 1A, 00, 00. "FFFFFFFF" parses as -1; text that is not hex,
        /// or needs more than 32 bits, returns "".
        /// </summary>
        private static string HexToByteText(string nx_size)
        {
            try
            {
                int int32 = Convert.ToInt32(nx_size, 16);
                byte[] bytes = BitConverter.GetBytes(int32);
                string str = "";
                foreach (byte num in bytes)
                    str = str + num.ToString(StringTable.LocalizedStrings.GetString(34336));
                return str;
            }
            catch
            {
            }
            return "";
        }

        /// <summary>
        /// Checks ASCII digits only, so other Unicode digits count as non-digits. An empty string
        /// returns true and a null string throws, so callers must screen both first.
        /// </summary>
        private static bool IsAllDigits(string val)
        {
            for (int index = 0; index < val.Length; ++index)
            {
                char c = val[index];
                if (c < '0' || c > '9')
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Null or empty input is false; otherwise the table pattern is matched case-insensitively,
        /// with a new Regex built on every call.
        /// </summary>
        private static bool MatchesPattern(string inputEmail)
        {
            if (!string.IsNullOrEmpty(inputEmail))
            {
                string input = StringTable.LocalizedStrings.GetString(34344);
                if (new Regex(input, RegexOptions.IgnoreCase).IsMatch(inputEmail))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// All-digit text is taken as a code page number, so "1252" selects code page 1252, and any
        /// other text as an encoding name. Empty input, an unknown name or code page, or digits too
        /// large for Int32 all leave Encoding.Default.
        /// </summary>
        private Encoding GetEncodingByName(string encES)
        {
            var encoding = Encoding.Default;
            try
            {
                if (!string.IsNullOrEmpty(encES))
                {
                    if (IsAllDigits(encES))
                    {
                        int codepage = Convert.ToInt32(encES);
                        encoding = Encoding.GetEncoding(codepage);
                    }
                    else
                        encoding = Encoding.GetEncoding(encES);
                }
                return encoding;
            }
            catch
            {
            }
            return encoding;
        }

        /// <summary>
        /// Returns the first encoding that EncodingTools.DetectOutgoingEncodings suggests for the
        /// text across all encodings. If it suggests none or throws, the caller's enccc comes back
        /// instead.
        /// </summary>
        private Encoding DetectEncoding(string strmessage, Encoding enccc)
        {
            try
            {
                var encodingArray = EncodingTools.DetectOutgoingEncodings(strmessage, EncodingTools.AllEncodings, true);
                foreach (var encoding in encodingArray)
                    return encoding;
            }
            catch
            {
            }
            return enccc;
        }

        /// <summary>
        /// Tries the first table pattern and, only if it finds nothing, the second. From the first
        /// match, group 1 goes to attachmentFilename and group 2 to value. With no match, or on an
        /// error, both ref arguments keep their incoming values. The result comes back only through
        /// the ref arguments; the returned string is always empty.
        /// </summary>
        private static string ParseNamePair(string val, ref string value, ref string attachmentFilename)
        {
            string empty = "";
            try
            {
                MatchCollection matchCollection = Regex.Matches(val, StringTable.LocalizedStrings.GetString(34384));
                if (matchCollection.Count == 0)
                    matchCollection = Regex.Matches(val, StringTable.LocalizedStrings.GetString(34466));
                if (matchCollection.Count >= 1)
                {
                    attachmentFilename = matchCollection[0].Groups[1].Value;
                    value = matchCollection[0].Groups[2].Value;
                }
                return empty;
            }
            catch
            {
            }
            return empty;
        }
    }
}
