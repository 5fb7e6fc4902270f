/*
 * Tests Data's saving and loading paths. These include the explicit-file calls, the background
 * SaveAllData and LoadAllData on the default file beside the assembly, autosave, and the import of
 * the line-based old format. The event counters and semaphores in DataTest let the tests wait for
 * background saves and check that the Started events see IsSaving or IsLoading already set. Each
 * instance uses its own temporary file and deletes the default file both before and after the
 * test, so one test's output never reaches another. Further checks cover a load asked for during a
 * save, unreadable files, and saves that fail.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using CheckList_core;
using Xunit;

namespace CheckList.Tests
{
    public class SavingLoadingTests : DataTest, IDisposable
    {
        /// <summary>
        /// A new Guid per test instance keeps temporary files from clashing.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), "checklist-" + Guid.NewGuid() + ".xml");
        /// <summary>
        /// The default file that SaveAllData, LoadAllData and autosave write or read, located in
        /// the folder of the assembly that contains Data.
        /// </summary>
        private readonly string dbfile = Path.Combine(Path.GetDirectoryName(typeof(Data).Assembly.Location), "CheckListData.xml");

        public SavingLoadingTests()
        {
            File.Delete(dbfile);
        }

        public void Dispose()
        {
            File.Delete(file);
            File.Delete(dbfile);
        }

        [Fact]
        public void SaveToFileAndLoadFromFileBringBackAllEntries()
        {
            Data.AddCategory("Home", -1);
            Data.AddCategory("Garden", Data.Categories[0].Key);
            List plants = new List("Plants", "spring", Data.Categories.Find(c => c.Name == "Garden").Key);
            plants.Add("Roses", "red", true);
            ListItem water = new ListItem("Water", "daily");
            water.IsDueTo = true;
            water.DueTo = new DateTime(2030, 1, 2, 8, 30, 0);
            plants.Add(water);
            List loose = new List("Loose", "at the root", -1);
            loose.Add("Note");
            Data.AddList(plants);
            Data.AddList(loose);
            string[] saved = Snapshot();

            Data.SaveToFile(file);
            Data.Lists.Clear();
            Data.Categories.Clear();
            Data.LoadFromFile(file, false);

            // The snapshot includes keys, so equal snapshots mean that keys, parents, flags and
            // due ticks all came back unchanged.
            Assert.Equal(saved, Snapshot());
            // One save and one load raise four events: saving started and finished, and loading
            // started and finished. Both Started handlers already saw their busy flag set.
            Assert.Equal(4, Events);
            Assert.Equal(2, StartedWhileBusy);
            Assert.False(Data.IsSaving || Data.IsLoading);

            // a missing file loads nothing and still raises both loading events
            File.Delete(file);
            Data.LoadFromFile(file, false);
            Assert.Empty(Data.Categories);
            Assert.Empty(Data.Lists);
            // The missing file adds two more events, for six in total.
            Assert.Equal(6, Events);

            // a load asked for while a save runs keeps what is there
            Data.AddCategory("Home", -1);
            ManualResetEventSlim hold = new ManualResetEventSlim();
            // This handler blocks the background save inside SavingStarted until hold is set,
            // keeping IsSaving true while the load is attempted.
            Data.SavingStarted += hold.Wait;
            Data.SaveAllData(true);
            Assert.True(SpinWait.SpinUntil(() => Data.IsSaving, 20000));
            Data.LoadFromFile(file, false);
            hold.Set();
            Data.SavingStarted -= hold.Wait;
            Assert.True(WaitSaved(20));
            // Only Home is left, so the load requested during the save was dropped rather than
            // replacing the data.
            Assert.Single(Data.Categories);

            // a file that can't be read is kept as a copy, so a later save loses nothing
            File.WriteAllText(file, "<CheckListDataSet><DT_categories>");
            Data.LoadFromFile(file, false);
            Assert.Equal("<CheckListDataSet><DT_categories>", File.ReadAllText(file + ".bak"));
            File.Delete(file + ".bak");
        }

        [Fact]
        public void SaveAllDataAndLoadAllDataUseTheFileBesideTheAssembly()
        {
            Data.AddCategory("Home", -1);
            Data.AddList(new List("Chores", "weekly", Data.Categories[0].Key));
            string[] saved = Snapshot();

            // SaveAllData runs in the background, so the test waits for SavingFinished before
            // checking the file.
            Data.SaveAllData(true);
            Assert.True(WaitSaved(20));
            Assert.True(File.Exists(dbfile));
            Data.LoadAllData();
            Assert.True(WaitLoaded());

            Assert.Equal(saved, Snapshot());
        }

        [Fact]
        public void LoadFromFileWithImportOnlyAddsBesideTheExistingEntries()
        {
            Data.AddCategory("Saved", -1);
            Data.AddList(new List("Saved list", ""));
            Data.SaveToFile(file);
            string[] saved = Snapshot();
            Data.Lists.Clear();
            Data.Categories.Clear();
            Data.AddCategory("Here", -1);
            string[] here = Snapshot();

            Data.LoadFromFile(file, true);

            // An import keeps the entries already present and adds the saved ones with their saved
            // keys, so the result is the union of both snapshots.
            Assert.Equal(saved.Concat(here).OrderBy(s => s, StringComparer.Ordinal), Snapshot());
        }

        [Fact]
        public void SaveAllDataWithoutForceWritesOnlyWhenSomethingChanged()
        {
            // The forced save clears the change state, so the next unforced save has nothing to
            // write.
            Data.SaveAllData(true);
            Assert.True(WaitSaved(20));
            File.Delete(dbfile);

            Data.SaveAllData(false);
            // No SavingFinished arrives within one second, which means the unforced save did not
            // run.
            Assert.False(WaitSaved(1));
            Assert.False(File.Exists(dbfile));

            Data.AddCategory("Home", -1);
            Data.SaveAllData(false);
            Assert.True(WaitSaved(20));
            Assert.True(File.Exists(dbfile));

            // a save that fails keeps the change, so a later save writes it
            File.Delete(dbfile);
            // A directory with the file's name makes the write fail.
            Directory.CreateDirectory(dbfile);
            Data.AddList(new List("Chores", ""));
            // Both failing saves still raise SavingFinished, and the change is kept, so after the
            // directory is removed the third save writes Chores.
            Data.SaveAllData(false);
            Assert.True(WaitSaved(20));
            Data.SaveAllData(false);
            Assert.True(WaitSaved(20));
            Directory.Delete(dbfile);
            Data.SaveAllData(false);
            Assert.True(WaitSaved(20));
            Assert.Contains("Chores", File.ReadAllText(dbfile));
        }

        [Fact]
        public void AutosaveWritesTheDefaultFileWhileOn()
        {
            Data.AddCategory("Home", -1);
            Data.StartAutosave(false);
            Assert.True(Data.IsAutoSaveEnabled);
            try
            {
                Assert.True(WaitSaved(20));
                Assert.True(File.Exists(dbfile));
            }
            finally
            {
                // Stopping autosave in finally keeps it from writing the default file during later
                // tests.
                Data.StopAutosave();
            }
            Assert.False(Data.IsAutoSaveEnabled);
        }

        [Fact]
        public void LoadFromOldDBFileReadsCategoriesListsAndItemsBehindTheHeader()
        {
            // The first line is the header. The other lines are quoted, comma-separated records: a
            // category name; a list name with its category and notes; and an item with its list,
            // category, name, notes and a 0/1 checked flag. The asserts below expect the
            // placeholders in the text to turn back into a comma, an apostrophe and CR LF, and the
            // line of unknown type to be skipped.
            File.WriteAllLines(file, new[] {
                "'DorsaVia CheckList','1'",
                "'LISTCATEGORY','Shop<comma>ping'",
                "'LIST','Weekly','Shop<comma>ping','it<highcomma>s due'",
                "'LIST','Loose','',''",
                "'LISTITEM','Weekly','Shop<comma>ping','Milk<r><n>2l','cold','1'",
                "'LISTITEM','Loose','','Note','','0'",
                "'UNKNOWN','line'" });

            Data.LoadFromOldDBFile(file, false);

            Category shopping = Assert.Single(Data.Categories);
            Assert.Equal("Shop,ping", shopping.Name);
            List weekly = Data.Lists.Find(l => l.Name == "Weekly");
            Assert.Equal(shopping.Key, weekly.CategoryKey);
            Assert.Equal("it's due", weekly.Notes);
            Assert.Equal(1, weekly.Count);
            ListItem milk = weekly.Get(0);
            Assert.Equal("Milk\r\n2l", milk.Name);
            Assert.Equal("cold", milk.Notes);
            Assert.True(milk.IsChecked);
            List loose = Data.Lists.Find(l => l.Name == "Loose");
            Assert.Equal(-1, loose.CategoryKey);
            Assert.Equal(new[] { "Note" }, loose.GetUncheckedNames());

            // a file whose first line lacks the header adds nothing
            File.WriteAllLines(file, new[] { "'LISTCATEGORY','Home'", "'LISTCATEGORY','Work'" });
            // Without the header line nothing is imported, so the one category from the first file
            // remains.
            Data.LoadFromOldDBFile(file, true);
            Assert.Single(Data.Categories);

            // a list with no category comes in also when no category exists
            File.WriteAllLines(file, new[] { "'DorsaVia CheckList','1'", "'LIST','Loose','',''" });
            // Loading without import replaces the data, and a list with an empty category name
            // gets the root key -1.
            Data.LoadFromOldDBFile(file, false);
            Assert.Equal(-1, Assert.Single(Data.Lists).CategoryKey);
        }
    }
}
