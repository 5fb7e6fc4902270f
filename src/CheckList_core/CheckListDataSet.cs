// the typed DataSet that Data writes to and reads from the XML data file

using System;
using System.Data;

namespace CheckList_core
{
    /// <summary>
    /// the tables of categories, lists and list items
    /// </summary>
    public class CheckListDataSet : DataSet
    {
        /// <summary>
        /// The three tables are built together with the set and are readonly, so the constructor
        /// adds the same instances that callers later reach through these fields.
        /// </summary>
        public readonly DT_categoriesDataTable DT_categories = new DT_categoriesDataTable();
        public readonly DT_listsDataTable DT_lists = new DT_listsDataTable();
        public readonly DT_listitemsDataTable DT_listitems = new DT_listitemsDataTable();

        /// <summary>
        /// The set name and each table name become the element names when the set is written as XML
        /// with WriteXml, and ReadXml matches rows to tables by those names, so renaming any of
        /// them breaks reading files written before the rename.
        /// </summary>
        public CheckListDataSet()
        {
            DataSetName = "CheckListDataSet";
            Tables.Add(DT_categories);
            Tables.Add(DT_lists);
            Tables.Add(DT_listitems);
        }

        /// <summary>
        /// a table whose rows are of the row class TRow
        /// </summary>
        public abstract class Table<TRow> : DataTable where TRow : DataRow
        {
            /// <summary>
            /// Row factory passed in by the subclass. DataTable calls NewRowFromBuilder for every
            /// row it creates, including rows made by Rows.Add, so every row in a Table&lt;TRow&gt;
            /// is a TRow.
            /// </summary>
            private Func<DataRowBuilder, TRow> newRow;

            /// <summary>
            /// The base constructor runs before the subclass constructor adds its own columns. So
            /// key is always column 0, and every value array given to Rows.Add must start with the
            /// key.
            /// </summary>
            protected Table(string name, Func<DataRowBuilder, TRow> newRow) : base(name)
            {
                this.newRow = newRow;
                // every table starts with its key column
                Columns.Add("key", typeof(int));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return newRow(builder);
            }

            /// <summary>
            /// Reports to DataTable the row type that newRow builds, so the two always agree.
            /// </summary>
            protected override Type GetRowType()
            {
                return typeof(TRow);
            }
        }

        public class DT_categoriesDataTable : Table<DT_categoriesRow>
        {
            public DT_categoriesDataTable() : base("DT_categories", b => new DT_categoriesRow(b))
            {
                // The columns follow key in the order parent_key, name, which is the order
                // AddDT_categoriesRow passes its values in.
                Columns.Add("parent_key", typeof(int));
                Columns.Add("name", typeof(string));
                // With key as the primary key, Rows.Find can look rows up by key, and Rows.Add
                // throws a ConstraintException when a key is already present.
                PrimaryKey = new DataColumn[] { Columns["key"] };
            }

            public DT_categoriesRow AddDT_categoriesRow(int key, int parent_key, string name)
            {
                // Rows.Add builds its row through NewRowFromBuilder, so the cast to the typed row
                // always holds.
                return (DT_categoriesRow)Rows.Add(key, parent_key, name);
            }

            /// <returns>the row, null when not found</returns>
            public DT_categoriesRow FindBykey(int key)
            {
                // Rows.Find searches the primary-key index. For an absent key such as 12345 it
                // returns null, and the cast lets the null through.
                return (DT_categoriesRow)Rows.Find(key);
            }
        }

        public class DT_listsDataTable : Table<DT_listsRow>
        {
            public DT_listsDataTable() : base("DT_lists", b => new DT_listsRow(b))
            {
                Columns.Add("category_key", typeof(int));
                Columns.Add("name", typeof(string));
                Columns.Add("notes", typeof(string));
                PrimaryKey = new DataColumn[] { Columns["key"] };
            }

            /// <summary>
            /// a list without a category row (at the root) gets the category key -1
            /// </summary>
            public DT_listsRow AddDT_listsRow(int key, DT_categoriesRow parent, string name, string notes)
            {
                // Values go in column order key, category_key, name, notes. For example,
                // AddDT_listsRow(5, null, "Shop", "") stores category_key -1.
                return (DT_listsRow)Rows.Add(key, parent == null ? -1 : parent.key, name, notes);
            }

            /// <returns>the row, null when not found</returns>
            public DT_listsRow FindBykey(int key)
            {
                return (DT_listsRow)Rows.Find(key);
            }
        }

        public class DT_listitemsDataTable : Table<DT_listitemsRow>
        {
            /// <summary>
            /// Unlike the other two tables, this one sets no primary key. Duplicate item keys are
            /// therefore accepted, and there is no FindBykey.
            /// </summary>
            public DT_listitemsDataTable() : base("DT_listitems", b => new DT_listitemsRow(b))
            {
                Columns.Add("list_key", typeof(int));
                Columns.Add("name", typeof(string));
                Columns.Add("notes", typeof(string));
                Columns.Add("ischecked", typeof(bool));
                Columns.Add("isdueto", typeof(bool));
                Columns.Add("dueto", typeof(DateTime));
            }

            public DT_listitemsRow AddDT_listitemsRow(int key, DT_listsRow parent, string name, string notes,
                bool ischecked, bool isdueto, DateTime dueto)
            {
                // A null parent list gives list_key -1, in the same way as lists. The values
                // follow column order, with dueto last.
                return (DT_listitemsRow)Rows.Add(key, parent == null ? -1 : parent.key, name, notes,
                    ischecked, isdueto, dueto);
            }
        }

        public class DT_categoriesRow : DataRow
        {
            internal DT_categoriesRow(DataRowBuilder builder) : base(builder) { }
            /// <summary>
            /// Each getter casts the stored object directly, so reading a column that holds DBNull
            /// throws an InvalidCastException.
            /// </summary>
            public int key { get { return (int)this["key"]; } }
            public int parent_key { get { return (int)this["parent_key"]; } }
            public string name { get { return (string)this["name"]; } }
        }

        public class DT_listsRow : DataRow
        {
            internal DT_listsRow(DataRowBuilder builder) : base(builder) { }
            public int key { get { return (int)this["key"]; } }
            public int category_key { get { return (int)this["category_key"]; } }
            public string name { get { return (string)this["name"]; } }
            public string notes { get { return (string)this["notes"]; } }
        }

        public class DT_listitemsRow : DataRow
        {
            internal DT_listitemsRow(DataRowBuilder builder) : base(builder) { }
            public int key { get { return (int)this["key"]; } }
            public int list_key { get { return (int)this["list_key"]; } }
            public string name { get { return (string)this["name"]; } }
            public string notes { get { return (string)this["notes"]; } }
            public bool ischecked { get { return (bool)this["ischecked"]; } }
            public bool isdueto { get { return (bool)this["isdueto"]; } }
            public DateTime dueto { get { return (DateTime)this["dueto"]; } }
        }
    }
}
