// Stand-in for the Android plug-in's SA_Singleton<T>: one shared instance of each plug-in class,
// made when first asked for. Instances here are plain objects and are never destroyed.
using UnionAssets.FLE;

public class SA_Singleton<T> : EventDispatcher where T : SA_Singleton<T>, new()
{
	static T _instance;

	public static T instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new T();
			}
			return _instance;
		}
	}

	public static bool IsDestroyed
	{
		get { return false; }
	}
}
