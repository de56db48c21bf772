/*
 * A singly linked list node holding a folder's name, path, record number and type.
 */
namespace CymeFen
{
	public class FolderList
	{
		public string foldername;

		public string folderpath;

		public int record;

		public string type;

		public FolderList Next;
	}
}
