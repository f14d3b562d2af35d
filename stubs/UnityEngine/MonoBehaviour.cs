// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public partial class MonoBehaviour : Behaviour {
	public Coroutine StartCoroutine(IEnumerator routine) { return default; }
	public Coroutine StartCoroutine(string methodName) { return default; }
	public Coroutine StartCoroutine(string methodName, object value) { return default; }
	public void StopCoroutine(string methodName) { }
}

}
