using System.Linq;
using CheckList_core;
using Xunit;

namespace CheckList.Tests
{
    public class CategoriesAndListsTests : DataTest
    {
        private static Category Named(string name)
        {
            return Data.Categories.Find(c => c.Name == name);
        }

        [Fact]
        public void CopyCategoryToCopiesEachSubcategoryAndListOnce()
        {
            Data.AddCategory("Work", -1);
            Data.AddCategory("Projects", Named("Work").Key);
            Data.AddCategory("Alpha", Named("Projects").Key);
            Data.AddCategory("Play", -1);
            Data.AddList(new List("Plan", "", Named("Projects").Key));
            NextTick();

            Assert.True(Data.CopyCategoryTo(Named("Work").Key, Named("Play").Key));

            Assert.Equal(new[] { "Alpha", "Alpha", "Play", "Projects", "Projects", "Work", "Work" },
                Data.Categories.Select(c => c.Name).ToArray());
            Assert.Equal(2, Data.Lists.Count);
            Assert.Equal(1, Data.CountListsInclSubcategories(Named("Play").Key));
        }
    }
}
