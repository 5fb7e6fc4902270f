using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;

namespace CheckList_core
{
    /// <summary>
    /// basic class holding data
    /// </summary>
    public class Data
    {
        ///<summary>
        /// for saving started event
        ///</summary>
        public delegate void SavingStartedEventHandler();

        ///<summary>
        /// for saving finished eveent
        ///</summary>
        public delegate void SavingFinishedEventHandler();
        
        ///<summary>
        /// for loading finished event
        ///</summary>
        public delegate void LoadingFinishedEventHandler();
        
        ///<summary>
        /// for loading started event
        ///</summary>
        public delegate void LoadingStartedEventHandler();

        #region files

        /// <summary>
        /// the directory of the executing assembly
        /// </summary>
        private static string homepath = Path.GetDirectoryName(
            Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName) + Path.DirectorySeparatorChar;
        /// <summary>
        /// the default data file name
        /// </summary>
        private static string dbfile = "CheckListData.xml";

        #endregion

        #region changes

        /// <summary>
        /// tells whether categories or lists were added or removed
        /// </summary>
        private static bool hasChanges = false;

        /// <summary>
        /// tells whether any category or list has changes or not
        /// </summary>
        private static bool HasChanges
        {
            // Reading this property consumes the flag: a true value of hasChanges is returned once
            // and then reset, so a second read reports only what the lists and categories
            // themselves say.
            get
            {
                // Additions and removals are tracked here, while edits inside a list or category
                // are reported by their own HasChanges.
                if (hasChanges)
                {
                    hasChanges = false;
                    return true;
                }

                bool found = false;
                // The whole collection is scanned without stopping at the first hit, so every
                // HasChanges getter is read each time. Copies are scanned, so the autosave thread
                // is not broken by lists or categories added or removed meanwhile.
                foreach (List l in mylists.ToArray())
                {
                    if (l.HasChanges)
                        found = true;
                }
                foreach (Category c in mycats.ToArray())
                {
                    if (c.HasChanges)
                        found = true;
                }

                return found;
            }
        }

        #endregion

        #region autosave

        /// <summary>
        /// autosave thread
        /// </summary>
        private static Thread autoSaveThread = null;
        /// <summary>
        /// tells whether autosave is enabled or not
        /// </summary>
        private static bool autoSaveEnabled = false;

        /// <summary>
        /// tells whether autosave is enabled or not
        /// </summary>
        public static bool IsAutoSaveEnabled
        {
            get { return autoSaveEnabled; }
        }

        /// <summary>
        /// starts the autosave thread
        /// <param name="forcenow">forces the start of the autosave</param>
        /// </summary>
        public static void StartAutosave(bool forcenow)
        {
            // A second call while autosave is on does nothing, so at most one runner is started
            // per enabled period.
            if (!autoSaveEnabled)
            {
                // Setting the flag makes the first autosave write the file even when nothing has
                // been edited yet.
                if (forcenow)
                    hasChanges = true;
                autoSaveEnabled = true;
                autoSaveThread = new Thread(new ThreadStart(AutoSaveRunner));
                // As a background thread it does not keep the process alive on exit.
                autoSaveThread.IsBackground = true;
                autoSaveThread.Start();
            }
        }
        /// <summary>
        /// stops the autosave thread
        /// </summary>
        public static void StopAutosave()
        {
            // This only clears the flag; the runner notices it at its next loop check, up to about
            // one second later.
            autoSaveEnabled = false;
        }

        /// <summary>
        /// this method is called by the autosave thread and 
        /// saves the status in an interval of about 5 seconds
        /// </summary>
        private static void AutoSaveRunner()
        {
            int counter = 0;
            // A runner that a later start has replaced ends as well, so only one runs.
            while (autoSaveEnabled && autoSaveThread == Thread.CurrentThread)
            {
                // The counter goes 0 to 5 with a one second sleep per step, so the first save
                // comes after about 5 seconds. After each save the counter restarts at 0, so later
                // saves come about 6 seconds apart.
                if (counter == 5)
                {
                    // Without force, this writes only when HasChanges reports something, and it is
                    // skipped while a save or load is running.
                    SaveAllData(false);
                    counter = 0;
                }
                else
                    counter++;
                Thread.Sleep(1000);
            }
        }

        #endregion

        #region saving thread

        /// <summary>
        /// the saving thread
        /// </summary>
        private static Thread savingThread = null;
        /// <summary>
        /// tells whether we are currently saving or not
        /// </summary>
        private static bool isSaving = false;
        /// <summary>
        /// the file to save the data
        /// </summary>
        private static string saveToFile = Data.homepath + Data.dbfile;
        
        /// <summary>
        /// the saving started event - gets called when 
        /// saving begins
        /// </summary>
        public static event SavingStartedEventHandler SavingStarted;
        /// <summary>
        /// the saving finished event - gets called when
        /// saving is finished
        /// </summary>
        public static event SavingFinishedEventHandler SavingFinished;

        /// <summary>
        /// tells whether we are in the middle of saving the data
        /// or not
        /// </summary>
        public static bool IsSaving
        {
            get
            {
                return isSaving;
            }
        }
        /// <summary>
        /// saves the data to the given filename
        /// </summary>
        /// <param name="filename">the file to save the data</param>
        public static void SaveToFile(string filename)
        {
            //save autosave state
            bool autosave = IsAutoSaveEnabled;
            //stop autosave
            StopAutosave();
            //let a background save finish before its file is swapped
            if (savingThread != null && savingThread != Thread.CurrentThread)
                savingThread.Join();
            //save file to save data
            saveToFile = filename;
            //save data
            SaveThreadRunner();
            //restore file to save data
            saveToFile = Data.homepath + Data.dbfile;
            //restore autosave state
            if (autosave)
                StartAutosave(false);
        }

        /// <summary>
        /// runs the saving thread
        /// </summary>
        private static void SaveThreadRunner()
        {
            // The flag is raised before SavingStarted is invoked, so handlers already see IsSaving
            // as true.
            isSaving = true;
            if (SavingStarted != null)
                SavingStarted();
            // Categories are written first, then lists, then items. Each list row looks up its
            // category row and each item row looks up its list row, so the parent rows must
            // already be in the data set.
            try
            {
                //CheckListDataSet erstellen
                CheckListDataSet cds = new CheckListDataSet();
                //kategorien einfügen
                foreach (Category c in mycats.ToArray())
                    cds.DT_categories.AddDT_categoriesRow(c.Key, c.ParentKey,
                        c.Name);
                //listen einfügen
                foreach (List l in mylists.ToArray())
                {
                    // When a list's category key is not in the category table, FindBykey returns
                    // null and the list is written without a parent row.
                    cds.DT_lists.AddDT_listsRow(l.Key,
                        cds.DT_categories.FindBykey(l.CategoryKey), l.Name,
                        l.Notes);

                    for (int i = 0; i < l.Count; i++)
                    {
                        ListItem li = l.Get(i);
                        cds.DT_listitems.AddDT_listitemsRow(li.Key,
                            cds.DT_lists.FindBykey(li.ListKey),
                            li.Name, li.Notes, li.IsChecked,
                            li.IsDueTo, li.DueTo);
                    }
                }

                // Any failure while building or writing is swallowed, so the caller gets no error
                // and SavingFinished is still raised, but the change flag is raised again, so the
                // next save writes the data.
                cds.WriteXml(saveToFile);
                cds.Dispose();
            }
            catch (Exception)
            {
                hasChanges = true;
            }

            if (SavingFinished != null)
                SavingFinished();
            // The flag is cleared only after SavingFinished has run, so a save requested from
            // inside that handler is skipped.
            isSaving = false;
        }
        /// <summary>
        /// saves all data - if forced (force) or if HasChanges
        /// </summary>
        /// <param name="force">tells whether to force the save or not</param>
        public static void SaveAllData(bool force)
        {
            // Saving is refused while loading, so a partly loaded collection is not written over
            // the file.
            if (!isSaving && !isLoading)//not yet saving? => save
                if (HasChanges || force) //do it if necessary or forced
                {
                    savingThread = new Thread(new ThreadStart(SaveThreadRunner));
                    // As a foreground thread, the save keeps the process alive until the file is
                    // written.
                    savingThread.IsBackground = false;
                    // The flag is raised before the thread starts, so a second call right after
                    // this one is refused.
                    isSaving = true;
                    savingThread.Start();
                }
        }

        #endregion

        #region loading thread

        /// <summary>
        /// the loading thread
        /// </summary>
        private static Thread loadingThread = null;
        /// <summary>
        /// tells whether we are at the moment loading or not
        /// </summary>
        private static bool isLoading = false;
        /// <summary>
        /// the file to load from
        /// </summary>
        private static string loadFromFile = Data.homepath + Data.dbfile;

        /// <summary>
        /// the loading started event - gets called when
        /// loading begins
        /// </summary>
        public static event LoadingStartedEventHandler LoadingStarted;
        /// <summary>
        /// the loading finished event - gets called when
        /// loading is done
        /// </summary>
        public static event LoadingFinishedEventHandler LoadingFinished;

        /// <summary>
        /// tells whether we are in the middle of loading
        /// </summary>
        public static bool IsLoading
        {
            get
            {
                return isLoading;
            }
        }
        /// <summary>
        /// loads the data from the given file
        /// </summary>
        /// <param name="filename">the file to load the data from</param>
        /// <param name="importonly">tells whether we are importing only
        /// (that means whether to clear the data or not)</param>
        public static void LoadFromFile(string filename, bool importonly)
        {
            //if we are not importing only we want to clear the data
            if (!importonly && !isLoading && !isSaving)
            {
                // A full load replaces the data. An import keeps the existing entries and appends
                // the loaded ones. While a save or load runs nothing is cleared, as nothing is
                // loaded then.
                mylists.Clear();
                mycats.Clear();
            }
            //save the filename
            loadFromFile = filename;
            //start the loading thread
            LoadThreadRunner();
            //restore the default filename
            loadFromFile = Data.homepath + Data.dbfile;
        }

        /// <summary>
        /// the loading thread
        /// </summary>
        private static void LoadThreadRunner()
        {
            //not yet loading? => load
            if (!isLoading && !isSaving)
            {
                // Loading and saving are mutually exclusive, and each checks the other's flag.
                isLoading = true;
                if (LoadingStarted != null)
                    LoadingStarted();

                // When the file is missing, nothing is added, but both loading events are still
                // raised.
                if (File.Exists(loadFromFile))
                {
                    try
                    {
                        CheckListDataSet cds = new CheckListDataSet();
                        // Any read or parse error is swallowed. Entries added before the error
                        // stay in memory, and the file is kept as a copy.
                        cds.ReadXml(loadFromFile);

                        // Categories and lists are added directly to the collections, without the
                        // key check or sorting done by AddCategory and AddList, and hasChanges is
                        // not set.
                        foreach (CheckListDataSet.DT_categoriesRow dr in
                            cds.DT_categories.Rows)
                            mycats.Add(new Category(dr.key,
                                    dr.name, dr.parent_key));

                        foreach (CheckListDataSet.DT_listsRow dr in
                            cds.DT_lists.Rows)
                            mylists.Add(new List(dr.key, dr.name, dr.notes,
                                    dr.category_key));

                        // Items are attached only after all lists exist. An item whose list key
                        // matches no list is dropped.
                        foreach (CheckListDataSet.DT_listitemsRow dr in
                            cds.DT_listitems.Rows)
                        {
                            List l = GetListByKey(dr.list_key);
                            if (l != null)
                                l.Add(new ListItem(dr.key, dr.name, dr.notes,
                                    dr.list_key, dr.ischecked,
                                    dr.isdueto, dr.dueto));
                        }
                    }
                    catch (Exception)
                    {
                        // A file that can't be read in full is kept as a copy with ".bak" added,
                        // so a later save over it loses nothing.
                        try
                        {
                            File.Copy(loadFromFile, loadFromFile + ".bak", true);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }

                if (LoadingFinished != null)
                    LoadingFinished();
                // The flag is cleared after LoadingFinished, so IsLoading is still true inside
                // that handler.
                isLoading = false;
            }
        }
        /// <summary>
        /// loads all data - forced by default
        /// </summary>
        public static void LoadAllData()
        {
            if (!isLoading && !isSaving)
            {
                // The collections are cleared before the thread starts, so the runner always
                // appends into empty collections.
                loadingThread = new Thread(new ThreadStart(LoadThreadRunner));
                loadingThread.IsBackground = true;
                mylists.Clear();
                mycats.Clear();
                loadingThread.Start();
            }
        }


        #endregion

        #region old functions
        /// <summary>
        /// This reads the older comma-separated format. The first line must start with the header
        /// text shown, or nothing is read. Any later line whose first field is unknown is ignored.
        /// </summary>
        public static void LoadFromOldDBFile(string filename, bool importonly)
        {
            if (!importonly)
            {
                mylists.Clear();
                mycats.Clear();
            }
            try
            {
                // An exception thrown after this point is swallowed. The using declaration
                // closes the reader also then.
                using StreamReader s = new StreamReader(filename);
                string temp, delim = ",";
                string[] tempa = null;
                temp = s.ReadLine();
                if (temp != null)
                {
                    tempa = temp.Split((delim.ToCharArray()));
                    // Quote characters around each field are trimmed before comparing.
                    if (tempa[0].Trim(new char[] { '\'' }).CompareTo("DorsaVia CheckList") != 0)
                    {
                        s.Close();
                        return;
                    }
                }

                while ((temp = s.ReadLine()) != null)
                {
                    // Splitting happens before unescaping, so a comma written as "<comma>" inside
                    // a field does not split that field.
                    tempa = temp.Split((delim.ToCharArray()));
                    switch (tempa[0].Trim(new char[] { '\'' }))
                    {
                        case "LISTCATEGORY":
                            // The old format has only top-level categories, so each one gets the
                            // root parent.
                            AddCategory(new Category(PrepareFromLoad(tempa[1].Trim(new char[] { '\'' }))));
                            break;
                        case "LIST":
                            String listname = PrepareFromLoad(tempa[1].Trim(new char[] { '\'' }));
                            String listcat = PrepareFromLoad(tempa[2].Trim(new char[] { '\'' }));
                            String notes = PrepareFromLoad(tempa[3].Trim(new char[] { '\'' }));
                            // An empty category name puts the list at the root (-1), also when no
                            // category exists yet.
                            if (listcat.Length == 0)
                            {
                                AddList(new List(listname, notes, -1));
                                break;
                            }
                            foreach (Category c in mycats)
                            {
                                // A list is placed only under a top-level category with the same
                                // name. Only the first match is used.
                                if (c.Name.Equals(listcat) && c.ParentKey == -1)
                                {
                                    AddList(new List(listname, notes, c.Key));
                                    break;
                                }
                            }
                            break;
                        case "LISTITEM":
                            string itemlistname, itemcatname, itemname, itemnote, exactdue;
                            itemlistname = PrepareFromLoad(tempa[1].Trim(new char[] { '\'' }));
                            itemcatname = PrepareFromLoad(tempa[2].Trim(new char[] { '\'' }));
                            itemname = PrepareFromLoad(tempa[3].Trim(new char[] { '\'' }));
                            itemnote = PrepareFromLoad(tempa[4].Trim(new char[] { '\'' }));
                            exactdue = PrepareFromLoad(tempa[5].Trim(new char[] { '\'' }));
                            bool exactdueb = false;
                            // Only the exact text "1" counts as true.
                            if (exactdue.CompareTo("1") == 0) exactdueb = true;
                            foreach (List l in mylists)
                            {
                                // The item goes to the first list that matches both the list name
                                // and the category name. A root list's category resolves to a new
                                // unnamed category, so it matches an empty category name.
                                if (l.Name.Equals(itemlistname) && GetCategoryByKey(l.CategoryKey).Name.Equals(itemcatname))
                                {
                                    l.Add(new ListItem(itemname, itemnote, exactdueb));
                                    break;
                                }
                            }
                            break;
                    }
                }
                s.Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// This turns the escape tokens of the old format back into characters, for example
        /// "a&lt;comma&gt;b" becomes "a,b".
        /// </summary>
        static string PrepareFromLoad(string str)
        {
            str = str.Replace("<r>", "\r");
            str = str.Replace("<n>", "\n");
            str = str.Replace("<highcomma>", "'");
            str = str.Replace("<comma>", ",");
            return str;
        }
        #endregion

        #region category

        /// <summary>
        /// list of categories
        /// </summary>
        private static List<Category> mycats = new List<Category>();
        /// <summary>
        /// list of categories
        /// </summary>
        public static List<Category> Categories
        {
            get
            {
                // The collection is recreated on first access if it was null, so callers never
                // receive null.
                if (mycats == null)
                    mycats = new List<Category>();
                return mycats;
            }
        }

        /// <summary>
        /// counts all categories with the given parent category key
        /// </summary>
        /// <param name="parentkey">the parent category key</param>
        /// <returns>count of categories with this parent category key</returns>
        public static int CountCategories(int parentkey)
        {
            int temp = 0;

            foreach (Category c in mycats)
                if (c.ParentKey == parentkey)
                    temp++;

            return temp;
        }

        /// <summary>
        /// looks for a category with the given category key
        /// </summary>
        /// <param name="key">the category key</param>
        /// <returns>the category</returns>
        public static Category GetCategoryByKey(int key)
        {
            // -1 stands for the root. The caller gets a new unnamed category that is not in the
            // collection.
            if (key == -1)
                return new Category("");

            foreach (Category c in mycats)
                if (c.Key == key)
                    return c;
            return null;
        }

        /// <summary>
        /// compares two categories
        /// </summary>
        /// <param name="c1">category 1</param>
        /// <param name="c2">category 2</param>
        /// <returns>returns 0 if null or same or -1 if c1 is smaller
        /// or +1 if c1 is bigger</returns>
        public static int CategoryComparer(Category c1, Category c2)
        {
            // Categories are ordered by name only. Equal names compare as 0 and keep no defined
            // order.
            return c1.Name.CompareTo(c2.Name);
        }

        /// <summary>
        /// adds a new category
        /// </summary>
        /// <param name="name">category name</param>
        /// <param name="parentid">parent category key</param>
        /// <returns>returns false if parentkey unkown</returns>
        public static bool AddCategory(string name, int parentid)
        {
            if (mycats == null)
                mycats = new List<Category>();

            // The parent must exist, with -1 (root) always accepted. An unknown parent adds
            // nothing.
            if (!ExistsCategory(parentid))
                return false;

            mycats.Add(new Category(name, parentid));
            // The collection is re-sorted after every add, so it always stays in name order.
            mycats.Sort(new Comparison<Category>(Data.CategoryComparer));
            hasChanges = true;
            return true;
        }

        /// <summary>
        /// adds a new category
        /// </summary>
        /// <param name="cat">the new category to add</param>
        /// <returns>returns false if key already exists</returns>
        public static bool AddCategory(Category cat)
        {
            if (mycats == null)
                mycats = new List<Category>();

            // The existence check uses the new category's own key. The parent is not checked here.
            if (!ExistsCategory(cat.Key))
            {
                mycats.Add(cat);
                mycats.Sort(new Comparison<Category>(Data.CategoryComparer));
                hasChanges = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// removes a category, all the child categories and
        /// all the lists of them
        /// </summary>
        /// <param name="key">the category key</param>
        /// <returns>always returns true</returns>
        public static bool RemoveCategoryByKey(int key)
        {
            if (mycats == null)
                mycats = new List<Category>();

            // Children are removed depth first. After each recursive removal the index restarts at
            // -1, so the loop begins again at 0, because the removal shifted positions in the
            // collection.
            for (int i = 0; i < mycats.Count; i++)
            {
                if (mycats[i].ParentKey == key)
                {
                    RemoveCategoryByKey(mycats[i].Key);
                    i = -1;
                }
            }

            for (int i = 0; i < mycats.Count; i++)
            {
                if (mycats[i].Key == key)
                {
                    // The category's lists are removed before the category itself. A key that is
                    // not found changes nothing, but true is still returned.
                    RemoveLists(mycats[i].Key);
                    mycats.RemoveAt(i);
                    hasChanges = true;
                    break;
                }
            }

            return true;
        }

        /// <summary>
        /// copies a category and all lists and all subcategories to a new category
        /// </summary>
        /// <param name="fromcatkey">the category to copy</param>
        /// <param name="tocatkey">the parent category of the new category</param>
        /// <returns>returns false if any of the categories does not exist or if the
        /// target lies below the category</returns>
        public static bool CopyCategoryTo(int fromcatkey, int tocatkey)
        {
            // A copy below the category itself is refused, as its copies would be walked and
            // copied again without end.
            if (ExistsCategory(fromcatkey) && ExistsCategory(tocatkey) && !IsBelow(tocatkey, fromcatkey))
            {
                // The clone is placed under the target, and its lists are cloned into it by the
                // clone's key.
                Category to = GetCategoryByKey(fromcatkey).Clone();
                to.ParentKey = tocatkey;

                List<List> newlists = new List<List>();
                for (int i = 0; i < mylists.Count; i++)
                {
                    if (mylists[i].CategoryKey == fromcatkey)
                    {
                        List newlist = mylists[i].Clone();
                        newlist.CategoryKey = to.Key;
                        newlists.Add(newlist);
                    }
                }
                foreach (List l in newlists)
                    AddList(l);

                // The subcategories are walked in a copy of the collection taken before the copy
                // is added, as the collection grows and is re-sorted while copies are added, so
                // each subcategory is copied once.
                List<Category> cats = new List<Category>(mycats);
                // The copy is added before its subcategories are walked, so the recursive calls
                // find it as an existing target.
                AddCategory(to);

                for (int i = 0; i < cats.Count; i++)
                {
                    if (cats[i].ParentKey == fromcatkey)
                    {
                        CopyCategoryTo(cats[i].Key, to.Key);
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// moves a category and all it's lists and all it's subcategories
        /// </summary>
        /// <param name="catkey">the category key</param>
        /// <param name="tocatkey">the key of the new parent category</param>
        /// <returns>returns false in case of errors</returns>
        public static bool MoveCategoryTo(int catkey, int tocatkey)
        {
            // Moving a category onto itself or below itself is refused. The target parent is not
            // checked for existence here.
            if (catkey != tocatkey && ExistsCategory(catkey) && !IsBelow(tocatkey, catkey))
            {
                Category cat = GetCategoryByKey(catkey);
                cat.ParentKey = tocatkey;

                // Subcategories and lists are moved under this category's key, which the parent
                // change leaves as it is.
                foreach (Category c in mycats)
                {
                    if (c.ParentKey == catkey)
                    {
                        MoveCategoryTo(c.Key, catkey);
                    }
                }

                foreach (List l in mylists)
                {
                    if (l.CategoryKey == catkey)
                    {
                        MoveListTo(l.Key, catkey);
                    }
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// tells whether a category lies somewhere below another one
        /// </summary>
        /// <param name="catkey">the category key</param>
        /// <param name="abovekey">the key of the category that may be above it</param>
        /// <returns>true or false</returns>
        private static bool IsBelow(int catkey, int abovekey)
        {
            // The parents are walked up to the root. A parent that is not found ends the walk.
            Category c = GetCategoryByKey(catkey);
            while (c != null && c.ParentKey != -1)
            {
                if (c.ParentKey == abovekey)
                    return true;
                c = GetCategoryByKey(c.ParentKey);
            }
            return false;
        }

        /// <summary>
        /// checks whether the given category exists
        /// </summary>
        /// <param name="catkey">the category key</param>
        /// <returns>true or false</returns>
        public static bool ExistsCategory(int catkey)
        {
            // The root key -1 always counts as existing, even though no category object has it.
            if (catkey == -1)
                return true;

            foreach (Category c in mycats)
            {
                if (c.Key == catkey)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// checks whether there exists a list(including subcategories)
        /// with at least one past due item
        /// </summary>
        /// <param name="catkey">the category to start</param>
        /// <returns>the result</returns>
        public static bool IsAnyOverdue(int catkey)
        {
            // This checks the category's own lists first, then recurses into each child. It stops
            // at the first overdue hit.
            foreach (List l in Lists)
                if (l.CategoryKey == catkey &&
                    l.IsAnyOverdue)
                    return true;

            foreach (Category c in mycats)
            {
                if (c.ParentKey == catkey && IsAnyOverdue(c.Key))
                    return true;
            }

            return false;
        }
        #endregion

        #region lists
        /// <summary>
        /// list of all lists
        /// </summary>
        private static List<List> mylists = new List<List>();

        /// <summary>
        /// all the lists
        /// </summary>
        public static List<List> Lists
        {
            get
            {
                if (mylists == null)
                    mylists = new List<List>();
                return mylists;
            }
        }

        /// <summary>
        /// counts all lists in a given category
        /// </summary>
        /// <param name="catkey">the category key</param>
        /// <returns>the count</returns>
        public static int CountLists(int catkey)
        {
            int temp = 0;

            foreach (List l in Lists)
            {
                if (l.CategoryKey == catkey)
                {
                    temp++;
                }
            }
            return temp;
        }
        /// <summary>
        /// counts all lists in a given category including 
        /// all subcategories
        /// </summary>
        /// <param name="catkey">the category key</param>
        /// <returns>the count</returns>
        public static int CountListsInclSubcategories(int catkey)
        {
            int temp = 0;

            foreach (List l in Lists)
            {
                if (l.CategoryKey == catkey)
                {
                    temp++;
                }
            }

            foreach (Category c in mycats)
                if (c.ParentKey == catkey)
                    temp += CountListsInclSubcategories(c.Key);

            return temp;
        }

        /// <summary>
        /// compares two lists by their names
        /// </summary>
        /// <param name="l1">list 1</param>
        /// <param name="l2">list 2</param>
        /// <returns>returns 0 if null or same or -1 if smaller
        /// or +1 if bigger</returns>
        private static int ListComparer(List l1, List l2)
        {
            // Equals is tried first so a list compares as equal to itself. Otherwise lists are
            // ordered by name.
            if (l1.Equals(l2))
                return 0;
            else
                return l1.Name.CompareTo(l2.Name);
        }

        /// <summary>
        /// adds a new list to the data
        /// </summary>
        /// <param name="newl">the list to add</param>
        public static void AddList(List newl)
        {
            // Sorting by name after each add keeps Lists always in name order. No key or category
            // check is made.
            Lists.Add(newl);
            Lists.Sort(new Comparison<List>(Data.ListComparer));
            hasChanges = true;
        }

        /// <summary>
        /// looks for a list by its key
        /// </summary>
        /// <param name="key">the list key</param>
        /// <returns>the list</returns>
        public static List GetListByKey(int key)
        {
            foreach (List l in mylists)
                if (l.Key == key)
                    return l;
            return null;
        }

        /// <summary>
        /// removes all lists in a given category
        /// </summary>
        /// <param name="categoryKey">the category key</param>
        public static void RemoveLists(int categoryKey)
        {
            if (mylists == null)
                mylists = new List<List>();

            // Each removal restarts the scan from 0, since RemoveAt shifts the later lists.
            for (int i = 0; i < mylists.Count; i++)
            {
                if (mylists[i].CategoryKey == categoryKey)
                {
                    mylists.RemoveAt(i);
                    hasChanges = true;
                    i = -1;
                }
            }
        }

        /// <summary>
        /// removes a list by the list key
        /// </summary>
        /// <param name="key">the list key</param>
        /// <returns>true or false depending on if the list was found</returns>
        public static bool RemoveListByKey(int key)
        {
            for (int i = 0; i < mylists.Count; i++)
            {
                if (mylists[i].Key == key)
                {
                    mylists.RemoveAt(i);
                    hasChanges = true;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// moves a list to another category
        /// </summary>
        /// <param name="listkey">the list key</param>
        /// <param name="tocat">the category key to move to</param>
        /// <returns>false if something went wrong</returns>
        public static bool MoveListTo(int listkey, int tocat)
        {
            // The target category may be -1, which moves the list to the root.
            if (ExistsCategory(tocat) && ExistsList(listkey))
            {
                List l = GetListByKey(listkey);
                l.CategoryKey = tocat;

                for (int i = 0; i < l.Count; i++)
                {
                    // Each item's ListKey is set to the list's key, so it matches the owning list.
                    l.Get(i).ListKey = l.Key;
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// copies a list to a given category
        /// </summary>
        /// <param name="listkey">the list to copy</param>
        /// <param name="tocat">the category key to copy to</param>
        /// <returns>false if something went wrong</returns>
        public static bool CopyListTo(int listkey, int tocat)
        {
            if (ExistsCategory(tocat) && ExistsList(listkey))
            {
                // The list is cloned rather than shared, and AddList keeps the collection sorted.
                List newlist = GetListByKey(listkey).Clone();
                newlist.CategoryKey = tocat;
                AddList(newlist);
                return true;
            }
            return false;
        }

        /// <summary>
        /// copies all items of a list to another list
        /// </summary>
        /// <param name="listkey">the list key to copy from</param>
        /// <param name="tolist">the list key to copy to</param>
        /// <returns>false if something went wrong</returns>
        public static bool CopyListItemsTo(int listkey, int tolist)
        {
            // Copying a list onto itself returns true and changes nothing.
            if (listkey != tolist)
                if (ExistsList(tolist) && ExistsList(listkey))
                {
                    List fromlist = GetListByKey(listkey);
                    List tolist2 = GetListByKey(tolist);
                    for (int i = 0; i < fromlist.Count; i++)
                    {
                        // Clones are added, so the source list keeps its own items.
                        tolist2.Add(fromlist.Get(i).Clone());
                    }
                    return true;
                }
                else
                    return false;
            else
                return true;
        }
        
        /// <summary>
        /// moves all items of a list to another list
        /// </summary>
        /// <param name="listkey">the list key to move from</param>
        /// <param name="tolist">the list key to move to</param>
        /// <returns>false if something went wrong</returns>
        public static bool MoveListItemsTo(int listkey, int tolist)
        {
            if (listkey != tolist)
                if (ExistsList(tolist) && ExistsList(listkey))
                {
                    List fromlist = GetListByKey(listkey);
                    List tolist2 = GetListByKey(tolist);
                    for (int i = 0; i < fromlist.Count; i++)
                    {
                        tolist2.Add(fromlist.Get(i));
                    }
                    // The source is emptied only after all items are added to the target.
                    fromlist.RemoveAll();
                    return true;
                }
                else
                    return false;
            else
                return true;
        }

        /// <summary>
        /// tells whether a list with the given list key exists
        /// or not
        /// </summary>
        /// <param name="listkey">the list key</param>
        /// <returns>true or false</returns>
        public static bool ExistsList(int listkey)
        {
            foreach (List l in mylists)
                if (l.Key == listkey)
                    return true;
            return false;
        }

        /// <summary>
        /// checks whether a list item with the given key exists
        /// or not
        /// </summary>
        /// <param name="itemkey">the item key</param>
        /// <returns>true if found otehrwise false</returns>
        public static bool ExistsItem(int itemkey)
        {
            foreach (List l in mylists)
                for (int i = 0; i < l.Count; i++)
                    if (l.Get(i).Key == itemkey)
                        return true;
            return false;
        }

        /// <summary>
        /// looks for a ListItem by looking through all list items
        /// in all the lists
        /// </summary>
        /// <param name="itemkey">the ListItem key</param>
        /// <returns>the list item</returns>
        public static ListItem GetListItemByKey(int itemkey)
        {
            foreach (List l in mylists)
                for (int i = 0; i < l.Count; i++)
                    if (l.Get(i).Key == itemkey)
                        return l.Get(i);
            return null;
        }

        /// <summary>
        /// removes a ListItem by searching through all lists
        /// </summary>
        /// <param name="itemkey">The ListItem key</param>
        /// <returns>true if found otherwise false</returns>
        public static bool RemoveListItemByKey(int itemkey)
        {
            for (int j = 0; j < mylists.Count; j++)
                for (int i = 0; i < mylists[j].Count; i++)
                    if (mylists[j].Get(i).Key == itemkey)
                    {
                        mylists[j].Remove(i);
                        hasChanges = true;
                        return true;
                    }

            return false;
        }


        /// <summary>
        /// copies a ListItem to another list
        /// </summary>
        /// <param name="itemkey">the ListItem key to copy from</param>
        /// <param name="tolist">the List key to copy to</param>
        public static void CopyItemTo(int itemkey, int tolist)
        {
            // The item is cloned so the two lists do not hold the same object. An unknown item or
            // list key throws a null reference error.
            ListItem fromitem = GetListItemByKey(itemkey).Clone();
            List tolist2 = GetListByKey(tolist);
            tolist2.Add(fromitem);
        }

        /// <summary>
        /// moves a ListItem to another list, by removing from old
        /// and inserting into new
        /// </summary>
        /// <param name="itemkey">the ListItem key to move from</param>
        /// <param name="tolist">the List key to move to</param>
        public static void MoveItemTo(int itemkey, int tolist)
        {
            ListItem fromitem = GetListItemByKey(itemkey).Clone();
            List tolist2 = GetListByKey(tolist);
            // The copy is added before the original is removed, and the original is found by key.
            tolist2.Add(fromitem);
            RemoveListItemByKey(itemkey);
        }

        #endregion

        /// <summary>
        /// the search function - searches through all categories and 
        /// lists and list items in the search string
        /// </summary>
        /// <param name="searchstr">the search string</param>
        /// <returns>a list of all matches</returns>
        public static ArrayList Search(string searchstr)
        {
            // The search ignores case by lowercasing both sides. A blank or whitespace-only term
            // returns an empty result.
            searchstr = searchstr.ToLower();
            ArrayList temp = new ArrayList();
            if (searchstr.Trim().Length == 0)
                return temp;

            for (int i = 0; i < mycats.Count; i++)
            {
                if (mycats[i].Name.ToLower().IndexOf(searchstr) >= 0)
                    temp.Add(mycats[i]);
            }

            // Items are gathered separately so the result lists all categories first, then lists,
            // then items. For example, a term matching one category, two lists and three items
            // gives [cat, list, list, item, item, item].
            ArrayList templi = new ArrayList();
            for (int i = 0; i < mylists.Count; i++)
            {
                List list = mylists[i];
                if (list.Name.ToLower().IndexOf(searchstr) >= 0 ||
                    list.Notes.ToLower().IndexOf(searchstr) >= 0)
                    temp.Add(list);
                for (int j = 0; j < list.Count; j++)
                {
                    ListItem item = list.Get(j);
                    if (item.Name.ToLower().IndexOf(searchstr) >= 0 ||
                    item.Notes.ToLower().IndexOf(searchstr) >= 0)
                        templi.Add(item);
                }
            }
            temp.AddRange(templi);

            return temp;
        }

        /// <summary>
        /// counts the number of entries in all lists
        /// </summary>
        public static int CountAllEntries
        {
            get
            {
                int temp = 0;
                // This totals the items of every list, whatever its category.
                foreach (List l in mylists)
                    temp += l.Count;
                return temp;
            }
        }

        #region inidummydata
        /// <summary>
        /// inserts some dummy data in English language
        /// </summary>
        public static void InsertEnglishDummyData()
        {
            // The objects are built first so each child can take its parent's key. The categories
            // are then added parents first.
            Category demodata = new Category("Demo");
            Category privatedata = new Category("Private", demodata.Key);
            Category privateshopping = new Category("Shopping lists", privatedata.Key);
            Category geshaeftsdata =
                new Category("Business", demodata.Key);
            Category geshaeftsconf =
                new Category("Meetings", geshaeftsdata.Key);
            Category geshaeftsmain =
                new Category("ToDos", geshaeftsdata.Key);

            AddCategory(demodata);
            AddCategory(privatedata);
            AddCategory(privateshopping);
            AddCategory(geshaeftsdata);
            AddCategory(geshaeftsconf);
            AddCategory(geshaeftsmain);

            List einkaufsfreunde =
                new List("Diner with friends", "Comming up next saturday",
                privateshopping.Key);
            List projektmeeting =
                new List("Next project meeting", "", geshaeftsconf.Key);
            einkaufsfreunde.Add("Beef", "round about 1kg - 250g for each");
            einkaufsfreunde.Add("Olive oil");
            einkaufsfreunde.Add("Onions");
            einkaufsfreunde.Add("Green beans");
            einkaufsfreunde.Add("Chili");
            einkaufsfreunde.Add("Peperoni", "The hot ones!", true);
            einkaufsfreunde.Add("Cheese");
            einkaufsfreunde.Add("Milk & Honey", "", true);
            einkaufsfreunde.Add("Vanilla ice cream");
            einkaufsfreunde.Add("Spicy chocolate");
            einkaufsfreunde.Add("Red wine", "Only the best!");
            einkaufsfreunde.Add("Beer");
            einkaufsfreunde.Add("Spoons");

            projektmeeting.Add("General information");
            projektmeeting.Add("Timetable?");
            projektmeeting.Add("Customer presentations");
            projektmeeting.Add("Accounting");
            projektmeeting.Add("Membership awards");

            // The lists are added after their items are filled, so each AddList sorts complete
            // lists.
            AddList(einkaufsfreunde);
            AddList(projektmeeting);
        }

        /// <summary>
        /// inserts some dummy data in German language
        /// </summary>
        public static void InsertGermanDummyData()
        {
            // This builds the same structure as the English demo data, with German texts.
            Category demodata = new Category("Demo");
            Category privatedata = new Category("Privat", demodata.Key);
            Category privateshopping = new Category("Einkaufslisten", privatedata.Key);
            Category geshaeftsdata =
                new Category("Geschäftlich", demodata.Key);
            Category geshaeftsconf =
                new Category("Konferenzen", geshaeftsdata.Key);
            Category geshaeftsmain =
                new Category("ToDos", geshaeftsdata.Key);

            AddCategory(demodata);
            AddCategory(privatedata);
            AddCategory(privateshopping);
            AddCategory(geshaeftsdata);
            AddCategory(geshaeftsconf);
            AddCategory(geshaeftsmain);

            List einkaufsfreunde =
                new List("Essen mit Freunden", "am nächsten Samstag",
                privateshopping.Key);
            List projektmeeting =
                new List("Projektmeeting", "", geshaeftsconf.Key);
            einkaufsfreunde.Add("Roastbeef", "ungefähr 1kg = 250g für jeden");
            einkaufsfreunde.Add("Olivenöl", "natürlich das Gute! ;-)");
            einkaufsfreunde.Add("Zwiebeln");
            einkaufsfreunde.Add("Grüne Bohnen");
            einkaufsfreunde.Add("Chili", "Die scharfen Dinger!");
            einkaufsfreunde.Add("Peperoni", "", true);
            einkaufsfreunde.Add("Käse");
            einkaufsfreunde.Add("Milch und Honig", "", true);
            einkaufsfreunde.Add("Vanille-Eis");
            einkaufsfreunde.Add("Scharfe Schokolade");
            einkaufsfreunde.Add("Rotwein", "Nur das Best!");
            einkaufsfreunde.Add("Bier");
            einkaufsfreunde.Add("Löffel");

            projektmeeting.Add("Allgemeine Informationen");
            projektmeeting.Add("Zeitrahmen?");
            projektmeeting.Add("Kundenpräsentation");
            projektmeeting.Add("Buchhaltung");
            projektmeeting.Add("Auszeichnung Mitarbeiter");

            AddList(einkaufsfreunde);
            AddList(projektmeeting);
        }
        #endregion
    }
}
