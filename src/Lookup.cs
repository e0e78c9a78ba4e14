using System.Collections.Generic;

/// <summary>
/// A dictionary whose indexer derived classes can replace.
/// </summary>
public class Lookup<TK, TR> : Dictionary<TK, TR> where TR : class
{
	public new virtual TR this[TK index]
	{
		get { return base[index]; }
		set { base[index] = value; }
	}
}
