/*
 * Tests moving and copying items between lists, addressed only by key. This includes copying every
 * item of a list and then saving and reloading the result.
 */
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
            // Waits for the tick to change so that the copied items get keys different from their
            // originals.
            NextTick();

            Assert.True(Data.CopyListItemsTo(src.Key, dst.Key));
            string file = Path.Combine(Path.GetTempPath(), "checklist-" + Guid.NewGuid() + ".xml");
            Data.SaveToFile(file);
            // Loading without import replaces the data in memory, so the assertions below read
            // back only what was saved.
            Data.LoadFromFile(file, false);
            File.Delete(file);

            Assert.Equal(new[] { "One", "Two" }, Data.GetListByKey(src.Key).GetNames());
            // The copied items are appended after Zero, in the order they had in src.
            Assert.Equal(new[] { "Zero", "One", "Two" }, Data.GetListByKey(dst.Key).GetNames());
        }

        [Fact]
        public void ItemsMoveAndCopyBetweenListsByKey()
        {
            List a = new List("A", "");
            a.Add("One");
            a.Add("Two");
            List b = new List("B", "");
            Data.AddList(a);
            Data.AddList(b);
            int one = a.Get("One").Key;
            Assert.True(Data.ExistsItem(one));
            Assert.Same(a.Get("One"), Data.GetListItemByKey(one));
            NextTick();

            // The copy is a new item in b, while the move takes Two out of a.
            Data.CopyItemTo(one, b.Key);
            Data.MoveItemTo(a.Get("Two").Key, b.Key);
            Assert.Equal(new[] { "One" }, a.GetNames());
            Assert.Equal(new[] { "One", "Two" }, b.GetNames());
            Assert.NotSame(a.Get("One"), b.Get("One"));

            // Removing by the key of One affects only the original in a, because the copy in b has
            // a key of its own.
            Assert.True(Data.RemoveListItemByKey(one));
            Assert.False(Data.ExistsItem(one));
            Assert.False(Data.RemoveListItemByKey(one));

            // A target list that does not exist is refused.
            Assert.False(Data.MoveListItemsTo(b.Key, 12345));
            Assert.True(Data.MoveListItemsTo(b.Key, a.Key));
            Assert.Equal(0, b.Count);
            Assert.Equal(new[] { "One", "Two" }, a.GetNames());
            // Moved items are re-pointed to their new list.
            Assert.Equal(a.Key, a.Get("One").ListKey);
        }
    }
}
