/*
 * Exercises Data's category tree and the lists inside it, starting each test from the emptied
 * static Data that DataTest sets up. The tests build categories with AddCategory, passing -1 as
 * the parent for the root, and fetch each one back by name through Named, because AddCategory does
 * not return the new key. Before any copy, NextTick waits for the tick to change, since the tests
 * expect copies to get keys that differ from their originals. The tests also cover search order,
 * overdue state rolling up through the tree, and the sizes of the demo data.
 */
using System;
using System.Linq;
using CheckList_core;
using Xunit;

namespace CheckList.Tests
{
    public class CategoriesAndListsTests : DataTest
    {
        /// <summary>
        /// Returns the first category with that name in Data.Categories, or null if there is none.
        /// The names used in each test are unique, except for the names that copies repeat.
        /// </summary>
        private static Category Named(string name)
        {
            return Data.Categories.Find(c => c.Name == name);
        }

        [Fact]
        public void CopyCategoryToCopiesEachSubcategoryAndListOnce()
        {
            // Builds Work > Projects > Alpha and a separate root category Play, then places the
            // list Plan in Projects.
            Data.AddCategory("Work", -1);
            Data.AddCategory("Projects", Named("Work").Key);
            Data.AddCategory("Alpha", Named("Projects").Key);
            Data.AddCategory("Play", -1);
            Data.AddList(new List("Plan", "", Named("Projects").Key));
            NextTick();

            // Copies Work, together with everything below it, under Play.
            Assert.True(Data.CopyCategoryTo(Named("Work").Key, Named("Play").Key));

            // The expected names are in alphabetical order, not in insertion order (Work,
            // Projects, Alpha, Play), so the test expects Categories to be kept sorted by name.
            // Each of Work, Projects and Alpha appears twice: once as the original and once as the
            // copy.
            Assert.Equal(new[] { "Alpha", "Alpha", "Play", "Projects", "Projects", "Work", "Work" },
                Data.Categories.Select(c => c.Name).ToArray());
            // Plan is copied exactly once, to the copied Projects. Counting from Play, which
            // includes its subcategories, finds only that copy.
            Assert.Equal(2, Data.Lists.Count);
            Assert.Equal(1, Data.CountListsInclSubcategories(Named("Play").Key));

            // a copy made in the same tick as its original gets a key of its own
            Data.AddCategory("Fresh", -1);
            // No NextTick is called here, yet the copy must still be added as a second category
            // rather than collide with the key of its original.
            Assert.True(Data.CopyCategoryTo(Named("Fresh").Key, -1));
            Assert.Equal(2, Data.Categories.Count(c => c.Name == "Fresh"));
        }

        [Fact]
        public void CategoryTreeRefusesUnknownParentsAndRemovesWhatIsBelow()
        {
            // Parent 12345 does not exist, so the category is refused.
            Assert.False(Data.AddCategory("Orphan", 12345));
            Data.AddCategory("Home", -1);
            Data.AddCategory("Office", -1);
            Category home = Named("Home"), office = Named("Office");
            Data.AddCategory("Kitchen", home.Key);
            Category kitchen = Named("Kitchen");
            // Adding a category object that is already in the tree is refused.
            Assert.False(Data.AddCategory(home));
            // Lookup by key returns the stored instance itself, not a copy of it.
            Assert.Same(kitchen, Data.GetCategoryByKey(kitchen.Key));
            Assert.Null(Data.GetCategoryByKey(12345));
            // Only the direct children of the root are counted: Home and Office, but not Kitchen.
            Assert.Equal(2, Data.CountCategories(-1));
            Data.AddList(new List("Dishes", "", kitchen.Key));
            Data.AddList(new List("Desk", "", office.Key));

            // A category can't be moved under itself.
            Assert.False(Data.MoveCategoryTo(kitchen.Key, kitchen.Key));
            // nothing is copied or moved below itself
            Assert.False(Data.CopyCategoryTo(home.Key, kitchen.Key));
            Assert.False(Data.MoveCategoryTo(home.Key, kitchen.Key));
            // The move changes ParentKey on the same Category object that the test already holds.
            Assert.True(Data.MoveCategoryTo(kitchen.Key, office.Key));
            Assert.Equal(office.Key, kitchen.ParentKey);

            // removing takes the subcategories and their lists along
            Data.RemoveCategoryByKey(office.Key);
            // Removing Office also removes Kitchen, which now sits below it, along with the lists
            // Dishes and Desk. Only Home is left.
            Assert.Same(home, Assert.Single(Data.Categories));
            Assert.Empty(Data.Lists);
            Assert.False(Data.ExistsCategory(kitchen.Key));
            // The root key -1 counts as an existing category even though no Category has that key.
            Assert.True(Data.ExistsCategory(-1));
        }

        [Fact]
        public void ListsMoveAndCopyBetweenCategories()
        {
            Data.AddCategory("Home", -1);
            Data.AddCategory("Work", -1);
            Category home = Named("Home"), work = Named("Work");
            List chores = new List("Chores", "daily", home.Key);
            chores.Add("Sweep");
            Data.AddList(chores);

            // Moving or copying a list to an unknown category returns false and changes nothing.
            Assert.False(Data.MoveListTo(chores.Key, 12345));
            Assert.False(Data.CopyListTo(chores.Key, 12345));
            Assert.True(Data.MoveListTo(chores.Key, work.Key));
            Assert.Equal(0, Data.CountLists(home.Key));
            Assert.Equal(1, Data.CountLists(work.Key));

            // Waits for the tick to change so that the copy's key differs from the key of chores.
            NextTick();
            Assert.True(Data.CopyListTo(chores.Key, home.Key));
            // After the copy there are exactly two lists, so the one that isn't chores is the
            // copy.
            List copy = Data.Lists.Find(l => l != chores);
            Assert.Equal(home.Key, copy.CategoryKey);
            Assert.Equal(new[] { "Sweep" }, copy.GetNames());
            // The copied item points to the copy's key, while the original item still points to
            // chores.
            Assert.Equal(copy.Key, copy.Get(0).ListKey);
            Assert.Equal(chores.Key, chores.Get(0).ListKey);

            // The first removal succeeds and a second removal with the same key reports false.
            Assert.True(Data.RemoveListByKey(copy.Key));
            Assert.False(Data.RemoveListByKey(copy.Key));
            Assert.False(Data.ExistsList(copy.Key));
            // Removes every list in Work, which holds the last remaining list, chores.
            Data.RemoveLists(work.Key);
            Assert.Empty(Data.Lists);
        }

        [Fact]
        public void SearchFindsCategoriesThenListsThenItemsIgnoringCase()
        {
            Data.AddCategory("Garden tools", -1);
            List a = new List("A list", "");
            a.Add("Hose", "for the GARDEN");
            a.Add("Rake");
            List b = new List("B garden", "");
            Data.AddList(a);
            Data.AddList(b);

            // The expected order is categories, then lists, then items. Hose is found through its
            // notes, "for the GARDEN", while Rake and "A list" do not match. The search ignores
            // case, as "gArden" shows.
            Assert.Equal(new object[] { Named("Garden tools"), b, a.Get("Hose") }, Data.Search("gArden").ToArray());
            // A term made only of spaces finds nothing, not everything.
            Assert.Empty(Data.Search("  "));
        }

        [Fact]
        public void AnOverdueItemMakesItsListAndEveryCategoryAboveOverdue()
        {
            // Builds Top > Sub with the list Bills in Sub, an empty root category Other, and the
            // list Loose at the root.
            Data.AddCategory("Top", -1);
            Data.AddCategory("Sub", Named("Top").Key);
            Data.AddCategory("Other", -1);
            List bills = new List("Bills", "", Named("Sub").Key);
            ListItem rent = new ListItem("Rent", "");
            rent.IsDueTo = true;
            rent.DueTo = DateTime.UtcNow.AddDays(1);
            bills.Add(rent);
            bills.Add("Water");
            Data.AddList(bills);
            List loose = new List("Loose", "");
            loose.Add("Note");
            Data.AddList(loose);
            // Rent is due one day from now, so nothing is overdue yet.
            Assert.False(Data.IsAnyOverdue(Named("Top").Key));

            // A due time of now already counts as overdue.
            rent.DueTo = DateTime.UtcNow;
            Assert.True(rent.IsOverdue);
            Assert.True(bills.IsAnyOverdue);
            Assert.True(Data.IsAnyOverdue(Named("Sub").Key));
            Assert.True(Data.IsAnyOverdue(Named("Top").Key));
            Assert.False(Data.IsAnyOverdue(Named("Other").Key));

            // Checking the only overdue item clears the overdue state all the way up to Top.
            rent.ToggleCheckedState();
            Assert.False(Data.IsAnyOverdue(Named("Top").Key));
            // Counts the items across all lists: Rent, Water and Note.
            Assert.Equal(3, Data.CountAllEntries);
        }

        [Fact]
        public void DemoDataHasSixCategoriesTwoListsAndEighteenItems()
        {
            Data.InsertEnglishDummyData();
            Assert.Equal(new[] { 6, 2, 18 }, new[] { Data.Categories.Count, Data.Lists.Count, Data.CountAllEntries });
            // Both collections are emptied so that the second demo set is counted on its own.
            Data.Lists.Clear();
            Data.Categories.Clear();
            Data.InsertGermanDummyData();
            Assert.Equal(new[] { 6, 2, 18 }, new[] { Data.Categories.Count, Data.Lists.Count, Data.CountAllEntries });
        }
    }
}
