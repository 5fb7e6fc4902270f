using System;
using System.IO;
using CheckList_core;
using Xunit;

namespace CheckList.Tests
{
    public class ItemsBetweenListsTests : DataTest
    {
        [Fact]
        public void CopyListItemsToLeavesTheSourceListAlsoAfterSavingAndLoading()
        {
            List src = new List("Src", "");
            src.Add("One");
            src.Add("Two");
            List dst = new List("Dst", "");
            dst.Add("Zero");
            Data.AddList(src);
            Data.AddList(dst);
            NextTick();

            Assert.True(Data.CopyListItemsTo(src.Key, dst.Key));
            string file = Path.Combine(Path.GetTempPath(), "checklist-" + Guid.NewGuid() + ".xml");
            Data.SaveToFile(file);
            Data.LoadFromFile(file, false);
            File.Delete(file);

            Assert.Equal(new[] { "One", "Two" }, Data.GetListByKey(src.Key).GetNames());
            Assert.Equal(new[] { "Zero", "One", "Two" }, Data.GetListByKey(dst.Key).GetNames());
        }
    }
}
