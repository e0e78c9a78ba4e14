/// <summary>
/// An entry that is told which container holds it, and under which index.
/// </summary>
public interface INeedParent
{
	void SetParent(IChanged parent, object index);
}
