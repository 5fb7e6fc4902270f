/*
 * Tests a single List and its items outside Data. The tests cover adding with a case-insensitive
 * duplicate check, case-sensitive lookup and removal by name or index, checked-state operations,
 * reordering, cloning, and the HasChanges flags, which read true only once after each change.
 */
using System;
using CheckList_core;
using Xunit;

namespace CheckList.Tests
{
    public class ListTests : DataTest
    {
        [Fact]
        public void ListAddsRefusesDuplicatesInAnyCaseAndRemovesItems()
        {
            List l = new List("Shop", "");
            Assert.True(l.Add("Milk"));
            Assert.True(l.Add("Eggs", "a dozen"));
            Assert.True(l.Add("Bread", "", true));
            // The item's own list key, 12345, is replaced by the key of the list it is added to.
            Assert.True(l.Add(new ListItem("Salt", "", 12345)));
            Assert.False(l.Add("MILK"));
            Assert.Equal(4, l.Count);
            Assert.Equal(l.Key, l.Get("Salt").ListKey);
            // The duplicate check ignores case, but Get by name does not, so "milk" finds nothing.
            Assert.Null(l.Get("milk"));
            // An index past the end returns null instead of throwing.
            Assert.Null(l.Get(4));
            Assert.Equal(new[] { "Bread" }, l.GetCheckedNames());
            Assert.Equal(new[] { "Milk", "Eggs", "Salt" }, l.GetUncheckedNames());

            l.CheckAll();
            Assert.Equal(0, l.CountUnchecked);
            l.Reset();
            Assert.Equal(0, l.CountChecked);
            // After Reset, Eggs and Milk (index 0) are checked, so removing the checked items
            // leaves Bread and Salt.
            l.Get("Eggs").ToggleCheckedState();
            l.Get(0).ToggleCheckedState();
            l.RemoveCheckedItems();
            Assert.Equal(new[] { "Bread", "Salt" }, l.GetNames());

            Assert.False(l.Remove("bread"));
            Assert.True(l.Remove("Bread"));
            // After Bread is removed, Salt is the only item, at index 0, so index 1 is out of
            // range.
            Assert.False(l.Remove(1));
            Assert.True(l.Remove(0));
            l.Add("Tea");
            l.RemoveAll();
            Assert.Equal(0, l.Count);
        }

        [Fact]
        public void MovesStopAtTheEnds()
        {
            List l = new List("Steps", "");
            l.Add("A");
            l.Add("B");
            l.Add("C");

            // A, B, C: the first item can't move up, the last can't move down, and an unknown name
            // fails.
            Assert.False(l.MoveItemUp("A"));
            Assert.False(l.MoveItemDown("C"));
            Assert.False(l.MoveItemUp("D"));
            // C moves up to give A, C, B, then A moves down to give C, A, B.
            Assert.True(l.MoveItemUp("C"));
            Assert.True(l.MoveItemDown("A"));
            Assert.Equal(new[] { "C", "A", "B" }, l.GetNames());
        }

        [Fact]
        public void ClonesCopyEverythingButTheKey()
        {
            List l = new List("Trip", "summer", 7);
            ListItem tickets = new ListItem("Tickets", "two", l.Key, true);
            tickets.IsDueTo = true;
            tickets.DueTo = new DateTime(2030, 6, 1);
            l.Add(tickets);
            NextTick();

            List copy = l.Clone();
            ListItem ticketsCopy = copy.Get(0);
            Assert.NotEqual(l.Key, copy.Key);
            Assert.Equal(new object[] { "Trip", "summer", 7 }, new object[] { copy.Name, copy.Notes, copy.CategoryKey });
            Assert.NotSame(tickets, ticketsCopy);
            // A cloned item does not compare equal to the item it was cloned from.
            Assert.False(tickets.Equals(ticketsCopy));
            Assert.Equal(copy.Key, ticketsCopy.ListKey);
            Assert.Equal(new object[] { "Tickets", "two", true, true, tickets.DueTo },
                new object[] { ticketsCopy.Name, ticketsCopy.Notes, ticketsCopy.IsChecked, ticketsCopy.IsDueTo, ticketsCopy.DueTo });
        }

        [Fact]
        public void ChangeFlagsReportOnce()
        {
            ListItem item = new ListItem("Milk", "");
            // Reading HasChanges resets it, so a new item reports true once and then false.
            Assert.True(item.HasChanges);
            Assert.False(item.HasChanges);
            item.ToggleCheckedState();
            Assert.True(item.IsChecked);
            Assert.True(item.HasChanges);
            Assert.False(item.HasChanges);

            List l = new List("Shop", "");
            Assert.True(l.HasChanges);
            Assert.False(l.HasChanges);
            l.RemoveAll();
            Assert.True(l.HasChanges);
            Assert.False(l.HasChanges);
        }
    }
}
