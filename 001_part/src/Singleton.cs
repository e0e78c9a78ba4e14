/// <summary>
/// SingletonComponent's cached instance under the Instance name its callers use; null when the scene holds none.
/// </summary>
public class Singleton<T> : SingletonComponent<T> where T : class
{
	public static T Instance => instance;
}
