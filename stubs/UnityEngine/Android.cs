// Plain stand-in for Unity's Android bridge and the game's Java activity (not Unity's code).
// The activity's BuyItem never pays: stars are credited only when AndroidManager.PurchaseOK is
// called, which only a test's own call does. quitApplication asks the application to quit.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal readonly string className;
		internal static readonly System.Collections.Generic.List<string> calls = new System.Collections.Generic.List<string>();

		internal AndroidJavaObject(string className) { this.className = className; }

		public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
		{
			return (T)new AndroidJavaObject(className + "." + fieldName);
		}

		public void Call(string methodName, params object[] args)
		{
			calls.Add(methodName + "(" + string.Join(",", args) + ")");
			Debug.Log("[java] " + methodName + "(" + string.Join(",", args) + ")");
			if (methodName == "quitApplication") Application.Quit();
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
