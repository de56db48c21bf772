/*
 * Groups the data kept for one folder shown in a Windows Forms tree: the Aspose PST FolderInfo,
 * its TreeNode, a type string, a full path and four separate message lists for MAPI messages, Mime
 * messages, clsMessageHeader entries and ExMailHeaderClass entries. Every property is a plain
 * get/set with no checks, and each list stays null until a caller assigns it, so readers must test
 * for null.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Aspose.Email.Storage.Pst;
using Aspose.Email.Mapi;

namespace CymeFen
{
    public class clsFolderList
    {
        private FolderInfo oFolderInfo;
        private TreeNode oTreeNode;
        /// <summary>
        /// Stored as given; nothing here ties its value to which message list is filled.
        /// </summary>
        private string strType;
        private List<MapiMessage> MessageMsgList;
        private List<Mime> MessageMimeList;
        private List<clsMessageHeader> MboxMessageHeaderList;
        private List<ExMailHeaderClass> ExMessageHeaderList;
        private string strFullPath;
        public FolderInfo folderInfo
        {
            get { return oFolderInfo; }
            set { oFolderInfo = value; }
        }
        public TreeNode TreeNode
        {
            get { return oTreeNode; }
            set { oTreeNode = value; }
        }
        public string type
        {
            get { return strType; }
            set { strType = value; }
        }
        public List<MapiMessage> MessageList
        {
            get { return MessageMsgList; }
            set { MessageMsgList = value; }
        }
        public List<Mime> MBOXMessageList
        {
            get { return MessageMimeList; }
            set { MessageMimeList = value; }
        }
        public List<clsMessageHeader> MBOXMessageHeaderList
        {
            get { return MboxMessageHeaderList; }
            set { MboxMessageHeaderList = value; }
        }
        public List<ExMailHeaderClass> MessageHeaderList
        {
            get { return ExMessageHeaderList; }
            set { ExMessageHeaderList = value; }
        }
        public string FullPath
        {
            get { return strFullPath; }
            set { strFullPath = value; }
        }

    }
}
