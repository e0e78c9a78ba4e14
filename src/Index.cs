/*
 * Reading a missing key creates, stores and returns a new TR and raises Getting; writes and
 * Changed raise Setting with the old and new values.
 */
using System;

public class Index<TK, TR> : Lookup<TK, TR>, IChanged where TR : class, new()
{
	/// <summary>
	/// The empty default handler lets the getter raise Getting without a null check.
	/// </summary>
	public event Action<TK, TR> Getting = delegate(TK index, TR value) {};
	public event Action<TK, TR, TR> Setting;

	public void Changed(object index)
	{
		if (Setting != null)
		{
			TR oldValue = null;
			if (base.ContainsKey((TK)index))
			{
				oldValue = base[(TK)index];
			}
			// The current value is passed as both old and new; both are null when the key is
			// absent.
			Setting((TK)index, oldValue, oldValue);
		}
	}

	public override TR this[TK index]
	{
		get
		{
			if (ContainsKey(index))
			{
				return base[index];
			}
			TR value = new TR();
			if (value is INeedParent)
			{
				(value as INeedParent).SetParent(this, index);
			}
			base[index] = value;
			Getting(index, value);
			return value;
		}
		set
		{
			if (Setting != null)
			{
				TR oldValue = null;
				if (base.ContainsKey(index))
				{
					oldValue = base[index];
				}
				Setting(index, oldValue, value);
			}
			base[index] = value;
		}
	}
}
