/*
 * Builds a small XML store in a cymefen-tests folder under the temp path and returns its path, for
 * tests to open like any other store.
 */
using System.IO;
using System.Text;

namespace CymeFen.Tests
{
    /// <summary>Writes a store in the stand-in's XML format: one folder per (name, class, message count).</summary>
    public static class TestStore
    {
        /// <summary>
        /// Overwrites any file with the same name, so fixed names such as "two.ost" are rewritten
        /// on each run.
        /// </summary>
        public static string Write(string name, params (string folder, string cls, int messages)[] folders)
        {
            string directory = Path.Combine(Path.GetTempPath(), "cymefen-tests");
            Directory.CreateDirectory(directory);
            string path = Path.Combine(directory, name);
            // Every folder is a direct child of one root folder whose class is empty.
            StringBuilder xml = new StringBuilder("<store><folder id=\"root\" name=\"Root\" class=\"\">");
            // Folders get ids f1, f2 and so on in argument order, and messages get
            // m{folder}-{index}, so the second message of the second folder is m2-2.
            int id = 0;
            foreach (var folder in folders)
            {
                xml.AppendFormat("<folder id=\"f{0}\" name=\"{1}\" class=\"{2}\">", ++id, folder.folder, folder.cls);
                for (int i = 1; i <= folder.messages; i++)
                    xml.AppendFormat("<message id=\"m{0}-{1}\" class=\"IPM.Note\"><subject>{2} {1}</subject><sender name=\"Sender\" address=\"sender@example.com\" /><recipient type=\"To\" name=\"Tom\" address=\"tom@example.com\" /><delivered>2024-03-04T09:15:00</delivered><body>Body {1}</body></message>", id, i, folder.folder);
                xml.Append("</folder>");
            }
            // Closes the root folder and the store before writing.
            File.WriteAllText(path, xml.Append("</folder></store>").ToString());
            return path;
        }
    }
}
