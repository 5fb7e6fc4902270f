// what the tests share: Data keeps static state, so the tests run one at a time,
// each starting from emptied Data and counting Data's events anew

using System;
using System.Linq;
using System.Threading;
using CheckList_core;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CheckList.Tests
{
    public abstract class DataTest
    {
        /// <summary>
        /// how many saving and loading events were raised, and how many started events saw IsSaving resp. IsLoading
        /// </summary>
        protected static int Events, StartedWhileBusy;
        private static SemaphoreSlim saved, loaded;

        static DataTest()
        {
            Data.SavingStarted += () => { Events++; if (Data.IsSaving) StartedWhileBusy++; };
            Data.SavingFinished += () => { Events++; saved.Release(); };
            Data.LoadingStarted += () => { Events++; if (Data.IsLoading) StartedWhileBusy++; };
            Data.LoadingFinished += () => { Events++; loaded.Release(); };
        }

        protected DataTest()
        {
            Data.Lists.Clear();
            Data.Categories.Clear();
            Events = StartedWhileBusy = 0;
            saved = new SemaphoreSlim(0);
            loaded = new SemaphoreSlim(0);
        }

        /// <summary>
        /// waits for SavingFinished, up to the given seconds, and then for IsSaving to drop
        /// </summary>
        protected static bool WaitSaved(int seconds)
        {
            return saved.Wait(TimeSpan.FromSeconds(seconds)) && SpinWait.SpinUntil(() => !Data.IsSaving, 20000);
        }

        /// <summary>
        /// waits for LoadingFinished and then for IsLoading to drop
        /// </summary>
        protected static bool WaitLoaded()
        {
            return loaded.Wait(TimeSpan.FromSeconds(20)) && SpinWait.SpinUntil(() => !Data.IsLoading, 20000);
        }

        /// <summary>
        /// waits until the tick changes, so that a copy gets another key than its original
        /// </summary>
        protected static void NextTick()
        {
            int tick = Environment.TickCount;
            SpinWait.SpinUntil(() => Environment.TickCount != tick);
        }

        /// <summary>
        /// every category, list and item of Data as a line, sorted
        /// </summary>
        protected static string[] Snapshot()
        {
            var lines = Data.Categories.Select(c => "C " + c.Key + " " + c.ParentKey + " " + c.Name).ToList();
            foreach (List l in Data.Lists)
            {
                lines.Add("L " + l.Key + " " + l.CategoryKey + " " + l.Name + " " + l.Notes);
                for (int i = 0; i < l.Count; i++)
                {
                    ListItem li = l.Get(i);
                    lines.Add("I " + li.Key + " " + li.ListKey + " " + li.Name + " " + li.Notes + " " +
                        li.IsChecked + " " + li.IsDueTo + " " + li.DueTo.Ticks);
                }
            }
            return lines.OrderBy(s => s, StringComparer.Ordinal).ToArray();
        }
    }
}
