/*
 * Two ImageLists are kept in step so that a single index addresses both the small and the large
 * image of an extension. Shell32 declares the SHGetFileInfo call and the structure it fills.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CymeFen
{
    // Gives each file extension one image in a small and a large ImageList, taken from the Windows
    // shell through IconReader, or a blank image where the shell is not there.
    public class IconListManager
    {
        /// <summary>
        /// Maps a lower-cased extension to its shared image index. ".PST" and ".pst" share one
        /// entry, and every file without an extension shares the entry for "".
        /// </summary>
        private readonly Hashtable m_Extensions = new Hashtable();
        private readonly ImageList m_SmallImageList;
        private readonly ImageList m_LargeImageList;

        public IconListManager(ImageList smallImageList, ImageList largeImageList)
        {
            this.m_SmallImageList = smallImageList;
            this.m_LargeImageList = largeImageList;
        }

        public int AddFileIcon(string filePath)
        {
            string extension = Path.GetExtension(filePath).ToLowerInvariant();
            if (this.m_Extensions.ContainsKey(extension))
            {
                return (int)this.m_Extensions[extension];
            }
            // Taking the small list's count as the index assumes both lists start with the same
            // count and are changed nowhere else. Otherwise the small and large images drift
            // apart.
            int index = this.m_SmallImageList.Images.Count;
            this.m_SmallImageList.Images.Add(GetImage(filePath, IconReader.IconSize.Small, this.m_SmallImageList.ImageSize));
            this.m_LargeImageList.Images.Add(GetImage(filePath, IconReader.IconSize.Large, this.m_LargeImageList.ImageSize));
            this.m_Extensions.Add(extension, index);
            return index;
        }

        private static Image GetImage(string filePath, IconReader.IconSize size, Size imageSize)
        {
            try
            {
                // The icon is disposed once it has been copied into a bitmap. Any failure yields a
                // blank image of the list's size, so both lists still gain exactly one entry.
                using (Icon icon = IconReader.GetFileIcon(filePath, size, false))
                {
                    return icon.ToBitmap();
                }
            }
            catch (Exception)
            {
                return new Bitmap(imageSize.Width, imageSize.Height);
            }
        }
    }

    public static class Shell32
    {
        /// <summary>
        /// Sequential layout with fixed 260- and 80-character strings mirrors the native structure.
        /// CharSet.Auto gives the struct and the call the same character width.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        [DllImport("Shell32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);
    }
}
