// categories of the list objects

using System;

namespace CheckList_core
{
	/// <summary>
	/// Summary description for Category.
	/// </summary>
	public class Category 
	{
		private bool hasChanges = false;
		
		private string name = "";
		private int key = -1;
		private int parentKey = -1;
		// counts the keys made here, so two keys made in the same tick still differ
		private static int keysMade = 0;

		
		// Accessors
		public bool HasChanges
		{
			get 
			{
				if (hasChanges)
				{
					hasChanges = false;
					return true;
				}
				else return false;
			}
		}

		public string Name
		{
			get {return name;}
			set 
			{
				// The comparison ignores surrounding spaces, so whitespace-only edits don't mark a
				// change, yet the untrimmed value is still stored.
				if (! name.Trim().Equals(value.Trim()) )
					hasChanges = true;
				name = value;
			}
		}

		public int Key
		{
			get {return key;}
		}

		public int ParentKey
		{
			get {return parentKey;}
			set 
			{
				if (! (parentKey == value) )
					hasChanges = true;
				parentKey = value;
			}
		}
		
		/************************  Category methods ************************/
		
		public Category(string name)
		{
			// trim all leading and trailing spaces
			Name        = name.Trim();
		
			// Operands concatenate as strings, e.g. parent -1, name "Tools", tick 12345 and 3 keys
			// made before give "-1Tools12345#3" before hashing.
			key         = (ParentKey + Name + System.Environment.TickCount + "#" + keysMade++).GetHashCode();
			hasChanges  = true;
		}
		public Category(string name, int parentkey)
		{

			// A blank name also resets the parent to -1, whatever parentkey was passed.
			if (name.Trim().Length == 0)
			{
				Name      = "";
				ParentKey = -1;
			}
			else
			{
				Name      = name;
				ParentKey = parentkey;
			}
			
			key = (ParentKey + Name + System.Environment.TickCount + "#" + keysMade++).GetHashCode();
			// Set after the property setters so a new category always starts as changed.
			hasChanges = true;
		}

		public Category(int mykey, string name)
		{
			// trim all leading and trailing spaces
			Name        = name.Trim();
			key         = mykey;
			hasChanges  = true;
		}
		
		public Category(int mykey, string name, int parentkey)
		{
			if (name.Trim().Length == 0)
			{
				Name      = "";
				ParentKey = -1;
			}
			else
			{
				Name      = name;
				ParentKey = parentkey;
			}
			key        = mykey;
			hasChanges = true;
		}

		public bool Equals(Category cat)
		{
			// Identity is the key alone; name and parent are not compared.
			if (cat.Key == this.Key)
				return true;
			else
				return false;
		}

		// makes a copy of the category with the same name and parent but a new key
		public Category Clone()
		{
			return new Category(Name, ParentKey);
		}
	}
}
