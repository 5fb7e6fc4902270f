using System;
using System.IO;
using CheckList_core;
using Xunit;

namespace CheckList.Tests
{
    public class SavingLoadingTests : DataTest, IDisposable
    {
        private readonly string file = Path.Combine(Path.GetTempPath(), "checklist-" + Guid.NewGuid() + ".xml");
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

            Assert.Equal(saved, Snapshot());
            Assert.Equal(4, Events);
            Assert.Equal(2, StartedWhileBusy);
            Assert.False(Data.IsSaving || Data.IsLoading);

            // a missing file loads nothing and still raises both loading events
            File.Delete(file);
            Data.LoadFromFile(file, false);
            Assert.Empty(Data.Categories);
            Assert.Empty(Data.Lists);
            Assert.Equal(6, Events);
        }

        [Fact]
        public void SaveAllDataAndLoadAllDataUseTheFileBesideTheAssembly()
        {
            Data.AddCategory("Home", -1);
            Data.AddList(new List("Chores", "weekly", Data.Categories[0].Key));
            string[] saved = Snapshot();

            Data.SaveAllData(true);
            Assert.True(WaitSaved(20));
            Assert.True(File.Exists(dbfile));
            Data.LoadAllData();
            Assert.True(WaitLoaded());

            Assert.Equal(saved, Snapshot());
        }
    }
}
