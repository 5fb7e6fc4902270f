/*
 * Reports which runtime is loaded by checking how the full name of the assembly holding
 * System.Int32 ends; each method tests its own fixed token, so at most one returns true.
 */
using System;

namespace CheckListDataSetUtil
{
	/// <summary>
	/// Summary description for DesignerUtil.
	/// </summary>
	public class DesignerUtil
	{
		public static bool IsDesignTime()
		{
			System.Reflection.Assembly intAs = typeof(System.Int32).Assembly;

			if (intAs != null)
			{
				// ToUpper makes the comparison ignore the case of the name's tail.
				if (intAs.FullName.ToUpper().EndsWith("B77A5C561934E089"))
				{
					return true;
				}
			}
			
			return false;
		}

		public static bool IsRunTime()
		{
			System.Reflection.Assembly intAs = typeof(System.Int32).Assembly;

			if (intAs != null)
			{
				if (intAs.FullName.ToUpper().EndsWith("969DB8053D3322AC"))
				{
					return true;
				}
			}
			
			return false;
		}
	}
}
