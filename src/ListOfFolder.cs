/*
 * Keeps a singly linked chain of FolderList nodes with the newest at Head, and a count that Add
 * raises and Delete lowers.
 */
using System.Collections.Generic;

namespace CymeFen
{
    //──【Class to Store the Folder's List】──//

    public class ListOfFolder
    {
        private int _count;
        public FolderList Head;

        public ListOfFolder()
        {
            this._count = 0;
            Head = null;
        }

        public int Count
        {
            get
            {
                return _count;
            }
        }

        public int Add(FolderList NewItem)
        {
            FolderList newItem = NewItem;
            newItem.Next = Head;
            Head = newItem;
            // Returns the count before the increment: the first Add returns 0, the second 1. Any
            // Next already on the added node is overwritten.
            return _count++;
        }

        public FolderList Retrieve(int Position)
        {
            FolderList CurrentItem = Head;
            // Position 0 is the newest item. A position past the end, or an empty list, yields
            // null.
            for (int i = 0; i < Position && CurrentItem != null; CurrentItem = CurrentItem.Next, i++) ;
            return CurrentItem;
        }

        public bool Delete() //Deletes the item that follows the head of the list
        {
            if (Head == null)
            {
                return false;
            }
            // Head itself is never removed, so a one-node list returns false.
            FolderList temp = Head.Next;
            if (temp == null)
            {
                return false;
            }
            Head.Next = temp.Next;
            _count--;
            return true;
        }

    }
}
