// Stand-in for the engine: a plain replacement that lets the project's code run.
using System.Collections;
using System.Reflection;

namespace UnityEngine {

public partial class MonoBehaviour : Behaviour {
	internal bool _awoken, _started;

	public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
	public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
	public Coroutine StartCoroutine(string methodName, object value) {
		MethodInfo m = Engine.Message(GetType(), methodName, out bool takesArg);
		if (m == null) {
			Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}
		var routine = (IEnumerator)m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, takesArg ? new[] { value } : null, null);
		return Engine.StartCoroutine(this, routine, methodName);
	}
	// Stops the coroutines started by this name.
	public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }
}

}
