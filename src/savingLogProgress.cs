/*
 * Holds four plain read-write values, a mailbox name, a folder path and two message counts, with
 * no logic linking them.
 */
namespace CymeFen
{
    public class savingLogProgress
    {
        private string mailbox_name_;
        private string folder_path_;
        /// <summary>
        /// Both counts start at zero, and the setters accept any value, including negatives.
        /// </summary>
        private long loaded_message_count_ = 0;
        private long saved_message_count_ = 0;

        public string mailbox_name { get => mailbox_name_; set => mailbox_name_ = value; }
        public string folder_path { get => folder_path_; set => folder_path_ = value; }
        public long loaded_message_count { get => loaded_message_count_; set => loaded_message_count_ = value; }
        public long saved_message_count { get => saved_message_count_; set => saved_message_count_ = value; }
    }
}
