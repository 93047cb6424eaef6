// Stand-in for the engine's Android Java bridge (AndroidJavaObject, AndroidJavaClass): the game only declares
// fields of these types, so they are empty.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
	}
}
