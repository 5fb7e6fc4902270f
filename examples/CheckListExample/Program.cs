// loads a checklist file (or fills it with the demo data), prints it as a tree
// and what a search finds: dotnet run --project examples/CheckListExample -- <file> [word]

using System;
using System.IO;
using CheckList_core;

namespace CheckListExample
{
    class Program
    {
        static void Main(string[] args)
        {
            if (File.Exists(args[0]))
                Data.LoadFromFile(args[0], false);
            else
            {
                Data.InsertEnglishDummyData();
                Data.SaveToFile(args[0]);
            }

            Print(-1, "");

            if (args.Length > 1)
                foreach (object found in Data.Search(args[1]))
                    Console.WriteLine("found " + found.GetType().Name + ": " +
                        (found is Category c ? c.Name : found is List l ? l.Name : ((ListItem)found).Name));
        }

        /// <summary>
        /// prints the lists and the subcategories of a category
        /// </summary>
        static void Print(int catkey, string indent)
        {
            foreach (List l in Data.Lists)
                if (l.CategoryKey == catkey)
                {
                    Console.WriteLine(indent + "- " + l.Name);
                    for (int i = 0; i < l.Count; i++)
                        Console.WriteLine(indent + "    " + (l.Get(i).IsChecked ? "[x] " : "[ ] ") + l.Get(i).Name);
                }

            foreach (Category c in Data.Categories)
                if (c.ParentKey == catkey)
                {
                    Console.WriteLine(indent + c.Name);
                    Print(c.Key, indent + "  ");
                }
        }
    }
}
