/*
 * Plain data rows for the message list. Both header classes give From, Subject and Date as
 * read-only aliases of their sz fields, so either row type binds to the same column names.
 * MailLinkList stores those three values directly, and the last five classes have no members.
 */
namespace CymeFen
{
    // One MBOX/MAPI message row of the message list; From, Subject and Date are the columns' AspectNames.
    public class clsMessageHeader
    {
        public int no { get; set; }
        public string szATTSTAT { get; set; }
        public string szDate { get; set; }
        public string szFrom { get; set; }
        public string szSubject { get; set; }
        public string szTO { get; set; }
        public string szCC { get; set; }

        /// <summary>
        /// These aliases read the live field, so setting szFrom later changes what the From column
        /// shows.
        /// </summary>
        public string From => this.szFrom;
        public string Subject => this.szSubject;
        public string Date => this.szDate;
    }

    // One PST/OST message row of the message list.
    public class ExMailHeaderClass
    {
        /// <summary>
        /// Holds the row number as an int, like no in clsMessageHeader.
        /// </summary>
        public int szNo { get; set; }
        public string szATTSTAT { get; set; }
        public string szTYPE { get; set; }
        public string szDate { get; set; }
        public string szFrom { get; set; }
        public string szSubject { get; set; }

        public string From => this.szFrom;
        public string Subject => this.szSubject;
        public string Date => this.szDate;
    }

    /// <summary>
    /// Unlike the two header classes, From, Subject and Date are settable properties here and not
    /// aliases.
    /// </summary>
    public class MailLinkList
    {
        public string szATTSTAT { get; set; }
        public string szTYPE { get; set; }
        public string From { get; set; }
        public string Subject { get; set; }
        public string Date { get; set; }
    }

    public class ExMailBoxFolderTreeClass
    {
    }

    public class ExMailBoxDetailsClass
    {
    }

    public class ExMailBoxTableList
    {
    }

    public class ExMailBoxTableColumnList
    {
    }

    public class ExSetColumnNameWithIndex
    {
    }
}
