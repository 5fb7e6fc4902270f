using System;

namespace CheckList_core
{
    /// <summary>
    /// A checklist entry whose setters raise a one-shot change flag; text fields are stored trimmed
    /// and only the date part of DueTo counts as a change.
    /// </summary>
    public class ListItem
    {
        // returns true exactly once if any changes occured, and returns false at any further
        // calls.  Used for caching ItemLists
        public bool HasChanges { get { if (hasChanges) { hasChanges = false; return true; } else return false; } }
        private bool hasChanges = false;

        public bool IsChecked { get { return isChecked; } set { if (isChecked != value) hasChanges = true; isChecked = value; } }
        private bool isChecked = false;

        /// <summary>
        /// Setting null throws because value.Trim() is called; a change in leading or trailing
        /// spaces alone does not set hasChanges.
        /// </summary>
        public string Name { get { return name; } set { if (name.Trim() != value.Trim()) hasChanges = true; name = value.Trim(); } }
        private string name = "";


        public string Notes { get { return notes; } set { if (notes.Trim() != value.Trim()) hasChanges = true; notes = value.Trim(); } }
        private string notes = "";


        public int ListKey { get { return listKey; } set { if (listKey != value) hasChanges = true; listKey = value; } }
        private int listKey = -1;

        public DateTime DueTo { get { return dueTo; } set { if (dueTo.Date != value.Date) hasChanges = true; dueTo = value; } }
        private DateTime dueTo = DateTime.UtcNow;

        public bool IsDueTo { get { return isDueTo; } set { if (isDueTo != value) hasChanges = true; isDueTo = value; } }
        private bool isDueTo = false;

        /// <summary>
        /// Compares calendar days in UTC, so an item due today is already overdue unless it is
        /// checked.
        /// </summary>
        public bool IsOverdue { get { if (IsDueTo && DueTo.Date <= DateTime.Now.ToUniversalTime().Date && !IsChecked) return true; else return false; } }

        // key is used to allow multiple items with the same name
        public int Key { get { return key; } }
        private int key = -1;
        // counts the keys made here, so two keys made in the same tick still differ
        private static int keysMade = 0;


        /// <summary>
        /// The key mixes ListKey, Name, the tick count and the count of keys made, so two items
        /// with the same name usually get different keys; the hash is not guaranteed unique.
        /// </summary>
        public ListItem(string name, string notes) { Name = name; Notes = notes; key = (ListKey + Name + Environment.TickCount + "#" + keysMade++).GetHashCode(); hasChanges = true; }
        public ListItem(string name, string notes, int listkey) { Name = name; Notes = notes; ListKey = listkey; key = (ListKey + Name + Environment.TickCount + "#" + keysMade++).GetHashCode(); hasChanges = true; }
        public ListItem(string name, string notes, int listkey, bool ischecked) { Name = name; Notes = notes; ListKey = listkey; isChecked = ischecked; key = (ListKey + Name + Environment.TickCount + "#" + keysMade++).GetHashCode(); hasChanges = true; }
        public ListItem(string name, string notes, bool ischecked) { Name = name; Notes = notes; isChecked = ischecked; key = (ListKey + Name + Environment.TickCount + "#" + keysMade++).GetHashCode(); hasChanges = true; }
        // used to import ListItems baed on their keys
        public ListItem(int mykey, string name, string notes) { Name = name; Notes = notes; key = mykey; hasChanges = true; }
        public ListItem(int mykey, string name, string notes, int listkey) { Name = name; Notes = notes; ListKey = listkey; key = mykey; hasChanges = true; }
        public ListItem(int mykey, string name, string notes, int listkey, bool ischecked, bool isdueto, DateTime dueto) { Name = name; Notes = notes; ListKey = listkey; isChecked = ischecked; isDueTo = isdueto; DueTo = dueto; key = mykey; hasChanges = true; }
        public ListItem(int mykey, string name, string notes, bool ischecked) { Name = name; Notes = notes; isChecked = ischecked; key = mykey; hasChanges = true; }


        public void ToggleCheckedState() { IsChecked = !IsChecked; }

        /// <summary>
        /// Matches by Key only; a null argument throws.
        /// </summary>
        public bool Equals(ListItem li)
        {
            if (Key == li.Key) return true;
            else return false;
        }

        public ListItem Clone()
        {
            // The copy gets a new key, so Equals returns false between an item and its clone.
            ListItem n = new ListItem(Name, Notes, ListKey, IsChecked);
            n.DueTo = DueTo;
            n.IsDueTo = IsDueTo;
            return n;
        }
    }
}
