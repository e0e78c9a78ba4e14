/// <summary>
/// A container that can tell its listeners that the entry at index changed.
/// </summary>
public interface IChanged
{
	void Changed(object index);
}
