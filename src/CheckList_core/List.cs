using System.Collections.Generic;

namespace CheckList_core {
    // A Class of collected CheckItems
    public class List {

        private bool hasChanges = false;

        private List<ListItem> items = new List<ListItem>();
        private string name = "";
        private string notes = "";
        private int categoryKey = -1;
        private int key = -1;
        // counts the keys made here, so two keys made in the same tick still differ
        private static int keysMade = 0;

        public bool HasChanges { get {
            // Reading this property clears the list's own flag, so a second read returns false
            // unless items still report changes. Reading an item's flag clears it as well.
            // A copy of the items is read, so items added or removed meanwhile on another thread
            // don't break the autosave thread.
            if (hasChanges) {   //check and return ones true on first hit. Then set hasChanges to false
                hasChanges = false;
                return true;
            } else { //otherwise we need to look deeper
                bool anyHasChanges = false;
                foreach (var item in items.ToArray()) {
                    if (item.HasChanges) anyHasChanges = true;
                }
                return anyHasChanges;
            }
        }}
        public string Name { get {
            return name;
        } set {
            // The comparison ignores surrounding whitespace, so changing only the padding does not
            // mark the list as changed, but the new padded value is still stored.
            if (!name.Trim().Equals(value.Trim())) hasChanges = true;
            name = value;
        } }
        public string Notes { get {
            return notes;
        } set {
            if (!notes.Trim().Equals(value.Trim())) hasChanges = true;
            notes = value;
        } }
        public int CategoryKey { get {
            return categoryKey;
        } set {
            if (categoryKey != value) hasChanges = true;
            categoryKey = value;

            //also pass this list's key to all ListItems
            foreach (var item in items) {
                item.ListKey = this.Key;
            }
        } }
        public int Key { get {
            return key;
        }}

        /// <summary>
        /// Pass all values for defining a List.
        /// Then call some Add functions to fill the List with items
        /// </summary>
        public List(string name, string notes) {
            // The field initializer already made the list empty, so this leaves it empty.
            items.Clear();
            Name = name;
            Notes = notes;
            // This runs before the key is assigned, while the list has no items yet.
            CategoryKey = -1;

            // The key is the hash of the concatenated text, e.g. -1 + "Groceries" + 52000 and 3 keys
            // made before give "-1Groceries52000#3". The count tells apart two lists built in the
            // same tick with the same name and category.
            key = (CategoryKey + Name + System.Environment.TickCount + "#" + keysMade++).GetHashCode();//define key for this List
            // A new list always starts as unsaved, whatever the property setters above decided.
            hasChanges = true;
        }

        /// <summary>
        /// Pass all values for defining a List.
        /// Then call some Add functions to fill the List with items
        /// </summary>
        public List(string name, string notes, int categorykey) {
            items.Clear();
            Name = name;
            Notes = notes;
            CategoryKey = categorykey;

            key = (CategoryKey + Name + System.Environment.TickCount + "#" + keysMade++).GetHashCode();//define key for this List
            hasChanges = true;
        }
        /// <summary>
        /// DO NOT USE THIS UNLESS YOU KNOW THE EXACT KEY!
        /// </summary>
        public List(int mykey, string name, string notes) {
            items.Clear();
            Name = name;
            Notes = notes;
            CategoryKey = -1;

            // The key is taken as given, with no check against keys of other lists.
            key = mykey; //define key for this List
            hasChanges = true;
        }
        /// <summary>
        /// DO NOT USE THIS UNLESS YOU KNOW THE EXACT KEY!
        /// </summary>
        public List(int mykey, string name, string notes, int categorykey) {
            items.Clear();
            Name = name;
            Notes = notes;
            CategoryKey = categorykey;

            key = mykey; //define key for this List
            hasChanges = true;
        }

        /// <summary>
        /// Reset this List so all the items are unchecked
        /// </summary>
        public void Reset() {
            foreach (var item in items) {
                item.IsChecked = false;
            }
        }
        /// <summary>
        /// Set all items checked
        /// </summary>
        public void CheckAll() {
            foreach (var item in items) {
                item.IsChecked = true;
            }
        }

        /// <summary>
        /// Add an item to this List.
        /// Returns true when succeeded and false meants a duplicate entry
        /// </summary>
        public bool Add(ListItem itemtoadd) {
            // Duplicates are matched on the upper-cased name, so "Milk" and "MILK" count as the
            // same item. Remove, Get and the Move methods compare names case-sensitively instead.
            bool foundDuplicate = false;
            foreach (var item in items) {
                if (item.Name.ToUpper().Equals(itemtoadd.Name.ToUpper())) {
                    foundDuplicate = true;
                    break;
                }
            }
            if (!foundDuplicate) {
                // The item is re-tagged with this list's key, so an item built for another list
                // now belongs to this one.
                itemtoadd.ListKey = this.Key; //we have to do this here, or this thing has not been set.
                items.Add(itemtoadd);
                hasChanges = true;
            }
            // True means the item was added. False means an item with that name was already
            // present, and nothing changed.
            return !foundDuplicate;
        }
        /// <summary>
        /// Add an item.
        /// Returns true when succeeded and false meants a duplicate entry
        /// </summary>
        public bool Add(string name) {
            return Add(new ListItem(name, "", this.Key));
        }
        /// <summary>
        /// Add an item to this List.
        /// Returns true when succeeded and false meants a duplicate entry
        /// </summary>
        public bool Add(string name, string notes) {
            return Add(new ListItem(name, notes, this.Key));
        }
        /// <summary>
        /// Add an item to this List.
        /// Returns true when succeeded and false meants a duplicate entry
        /// </summary>
        public bool Add(string name, string notes, bool ischecked) {
            return Add(new ListItem(name, notes, this.Key, ischecked));
        }

        /// <summary>
        /// Remove an item from this List.
        /// Returns true when succeeded
        /// </summary>
        public bool Remove(string itemname) {
            // Only the first item with a matching name is removed.
            for (int c = 0; c < items.Count; c++) {
                if (items[c].Name.CompareTo(itemname) == 0) {
                    items.RemoveAt(c);
                    hasChanges = true;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Remove an item from this List.
        /// Returns true when succeeded
        /// </summary>
        public bool Remove(int id) {
            // Out-of-range ids, including negatives, return false and leave the list and its
            // change flag untouched.
            if (!(id < 0 || id >= items.Count)) {
                items.RemoveAt(id);
                hasChanges = true;
                return true;
            } else return false;
        }

        /// <summary>
        /// Remove all items from the list
        /// </summary>
        public void RemoveAll() {
            // The field is never set to null, so the else branch is a guard only.
            if (items != null) items.Clear();
            else items = new List<ListItem>();
            hasChanges = true;
        }

        /// <summary>
        /// Get the number of items in this list
        /// </summary>
        public int Count {
            get {
                return items.Count;
            }
        }
        /// <summary>
        /// Get the number of unchecked items in this list
        /// </summary>
        public int CountUnchecked {
            get {
                int count = 0;
                foreach (var item in items) {
                    if (!item.IsChecked) count++;
                }
                return count;
            }
        }
        /// <summary>
        /// Get the number of checked items in this list
        /// </summary>
        public int CountChecked {
            get {
                int count = 0;
                foreach (var item in items) {
                    if (item.IsChecked) count++;
                }
                return count;
            }
        }

        /// <summary>
        /// Returns true if any item in this List is overdue
        /// </summary>
        public bool IsAnyOverdue {
            get {
                foreach (var item in items) {
                    if (item.IsOverdue) return true;
                }
                return false;
            }
        }


        /// <summary>
        /// Removes all items with status checked
        /// </summary>
        public void RemoveCheckedItems() {
            // Removing inside a foreach over the same list would throw on the next iteration. So
            // after one removal the loop breaks and a fresh pass starts by recursion, once per
            // checked item. With 3 checked items of 10 this gives 4 passes and a call depth of 4.
            foreach (var item in items) {
                if (item.IsChecked) {
                    // Removing by name deletes the first item with that name, which is this item
                    // because names are unique in this list.
                    Remove(item.Name);
                    RemoveCheckedItems();
                    break;
                }
            }
        }

        /// <summary>
        /// Get an item from this List by its item name.
        /// Returns null when not found
        /// </summary>
        public ListItem Get(string itemname) {
            foreach (var item in items) {
                // This lookup is exact and case-sensitive. An empty list or no match returns null.
                if (item.Name.Equals(itemname)) return item;
            }
            return null;
        }

        /// <summary>
        /// Get an item from this List by its id.
        /// Returns null when id is not valid
        /// </summary>
        public ListItem Get(int id) {
            // Ids are positions in the current order, so they shift after any remove or move.
            if (!(id < 0 || id >= items.Count)) return items[id];
            else return null;
        }

        /// <summary>
        /// Gets a string array that contains all the ListItem names
        /// </summary>
        public string[] GetNames() {
            string[] names = new string[items.Count];
            for (int c = 0; c < items.Count; c++) {
                names[c] = items[c].Name;
            }
            return names;
        }
        /// <summary>
        /// Gets a string array that contains all the names of ListItems that are UNCHECKED.
        /// This function can safely be used to copy lists with their CheckItem states.
        /// </summary>
        public string[] GetUncheckedNames() {
            // The array is sized from a separate count, which matches the loop below as long as no
            // check state changes in between. Names keep list order.
            string[] names = new string[CountUnchecked];
            int curID = 0;
            for (int c = 0; c < items.Count; c++) {
                if (!items[c].IsChecked) {
                    names[curID] = items[c].Name;
                    curID++;
                }
            }
            return names;
        }
        /// <summary>
        /// Gets a string array that contains all the names of ListItems that are CHECKED.
        /// </summary>
        public string[] GetCheckedNames() {
            // This mirrors GetUncheckedNames. For example, with 5 items of which 2 are checked,
            // the array has length 2.
            string[] names = new string[CountChecked];
            int curID = 0;
            for (int c = 0; c < items.Count; c++) {
                if (items[c].IsChecked) {
                    names[curID] = items[c].Name;
                    curID++;
                }
            }
            return names;
        }

        /// <summary>
        /// Move an item upwards, within this list when there is one and if it finds it.
        /// Returns true when succeeded
        /// </summary>
        public bool MoveItemUp(string itemname) {
            for (int x = 0; x < items.Count; x++) {
                if (items[x].Name.CompareTo(itemname) == 0) {                    
                    // The first item cannot move up, so the method reports false without changing
                    // anything.
                    if (x > 0) {
                        ListItem temp = items[x];
                        items.RemoveAt(x);
                        items.Insert(x - 1, temp);
                        hasChanges = true;
                        return true;
                    } else {
                        // Setting x to the count ends the loop, so only the first matching name is
                        // considered.
                        x = items.Count;//like a break, but keeps the hasChanges thing from a move up
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Move an item downwards, within this list when there is one and if it finds it.
        /// Returns true when succeeded
        /// </summary>
        public bool MoveItemDown(string itemname) {
            for (int x = 0; x < items.Count; x++) {
                if (items[x].Name.CompareTo(itemname) == 0) {
                    // The last item cannot move down. For example, in a 4-item list, an item at
                    // index 3 stays where it is.
                    if ((x+1) < items.Count) {
                        ListItem temp = items[x];
                        items.RemoveAt(x);
                        items.Insert(x + 1, temp);
                        hasChanges = true;
                        return true;
                    } else {
                        x = items.Count;//like a break, but keeps the hasChanges thing from a move down
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns a deep clone of this List, including all Items inside and all their attributes
        /// </summary>
        public List Clone() {
            // The clone gets a freshly computed key rather than this list's key, and it starts
            // marked as changed.
            List newList = new List(Name, Notes, CategoryKey);
            foreach (var item in items) {
                // Each item is cloned before adding, so the new list shares no item objects with
                // this one. Add re-tags each copy with the new list's key.
                newList.Add(item.Clone());
            }
            return newList;
        }
    }
}
