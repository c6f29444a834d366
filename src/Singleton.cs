/// <summary>
/// Gives each component type T one shared Instance, found by a scene search on first use and then
/// cached.
/// </summary>
public class Singleton<T> : UnityEngine.MonoBehaviour where T : UnityEngine.MonoBehaviour
{
	private static T instance;
	
	public static T Instance 
	{
		get
		{
			if( instance == null )
			{
				instance = FindObjectOfType(typeof(T)) as T;
			}
			return instance;
		}
	}

	// Instance に null を入れる.
	public void Destroy()
	{
		instance = null;
	}
}
