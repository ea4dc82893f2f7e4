/*
 * Holds one static table of integer values, shared by every caller.
 */
using System.Collections.Generic;

public class Profile
{
	public static readonly VariableTable Variables = new VariableTable();
	
	/// <summary>
	/// A key never set reads 0.
	/// </summary>
	public class VariableTable : Dictionary<string, int>
	{
		/// <summary>
		/// Hides, not overrides, the base indexer: through a Dictionary reference a missing key
		/// still throws.
		/// </summary>
		public new int this[string key]
		{
			get
			{
				int value;
				TryGetValue(key, out value);
				return value;
			}
			set { base[key] = value; }
		}
	}
}
