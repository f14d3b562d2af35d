// Stand-in for the engine: a plain replacement that lets the project's code run.
// Engine drives the frame loop for the player program (it is not part of the engine's API).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Player")]

namespace UnityEngine {

public static class Engine {
	static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
	static readonly List<Coroutine> _coroutines = new List<Coroutine>();
	static readonly List<Object> _toDestroy = new List<Object>();
	static readonly Dictionary<(Type, string), (MethodInfo, bool)> _messages = new Dictionary<(Type, string), (MethodInfo, bool)>();
	static int _frame;
	static bool _hasQuit;
	internal static bool _quitRequested, _quitCancelled;
	// Set once a script threw an exception.
	internal static bool hadException;

	// Runs one frame: time, mouse messages, FixedUpdate, Update, coroutines, LateUpdate, OnGUI, cameras' OnPreRender/OnPostRender, end-of-frame coroutines, destruction.
	public static void Frame() {
		Time.deltaTime = 1f / 60f;
		Time.time = (float)(_frame / 60.0);
		Input.BeginFrame();
		for (int i = 0; i < _behaviours.Count; i++) {
			MonoBehaviour b = _behaviours[i];
			if (!b._started && Runs(b)) {
				b._started = true;
				Invoke(b, "Start");
			}
		}
		MouseEvents.Process();
		SendToStarted("FixedUpdate");
		SendToStarted("Update");
		StepCoroutines(false);
		SendToStarted("LateUpdate");
		GUIFrame.Begin();
		SendToStarted("OnGUI", GUILayout.BeginOnGUI);
		foreach (Camera camera in Object.FindAll<Camera>().Where(c => c.enabled && c.gameObject.activeInHierarchy).OrderBy(c => c.depth)) {
			camera.gameObject.Send("OnPreRender");
			camera.gameObject.Send("OnPostRender");
		}
		StepCoroutines(true);
		DestroyQueued();
		_frame++;
		if (_quitRequested) {
			_quitRequested = false;
			Quit();
		}
	}
	// True once Application.Quit was called and not cancelled, or Quit() below went through.
	public static bool hasQuit { get { return _hasQuit; } }
	// Sends OnApplicationQuit; returns false when a behaviour called Application.CancelQuit.
	public static bool Quit() {
		_quitCancelled = false;
		SendToAll("OnApplicationQuit");
		if (!_quitCancelled) _hasQuit = true;
		return !_quitCancelled;
	}
	// Every live behaviour that has a message of this name gets it (private ones too).
	internal static void SendToAll(string message, object arg = null) {
		int n = _behaviours.Count;
		for (int i = 0; i < n; i++)
			if (_behaviours[i]._awoken && !_behaviours[i]._destroyed) Invoke(_behaviours[i], message, arg);
	}

	static bool Runs(MonoBehaviour b) { return b._awoken && !b._destroyed && b.enabled && b.gameObject.activeInHierarchy; }
	static void SendToStarted(string message, Action<MonoBehaviour> before = null) {
		int n = _behaviours.Count;
		for (int i = 0; i < n; i++)
			if (_behaviours[i]._started && Runs(_behaviours[i])) {
				before?.Invoke(_behaviours[i]);
				Invoke(_behaviours[i], message);
			}
	}

	// Calls the message if the behaviour has it; an IEnumerator result runs as a coroutine; exceptions are logged.
	internal static void Invoke(MonoBehaviour b, string message, object arg = null) {
		MethodInfo m = Message(b.GetType(), message, out bool takesArg);
		if (m == null) return;
		try {
			object result = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, takesArg ? new[] { arg } : null, null);
			if (result is IEnumerator routine) StartCoroutine(b, routine, null);
		} catch (Exception e) {
			LogException(e);
		}
	}
	// The method of this name with at most one parameter, declared by the script's classes (cached per type).
	internal static MethodInfo Message(Type type, string name, out bool takesArg) {
		if (!_messages.TryGetValue((type, name), out var found)) {
			for (Type t = type; found.Item1 == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) {
						found = (m, m.GetParameters().Length == 1);
						break;
					}
			_messages[(type, name)] = found;
		}
		takesArg = found.Item2;
		return found.Item1;
	}
	internal static void LogException(Exception e) {
		hadException = true;
		var stack = (e.StackTrace ?? "").Split(Environment.NewLine).TakeWhile(line => !line.Contains(" InvokeStub_") && !line.Contains(" System.Reflection.") && !line.Contains(" UnityEngine.Engine."));
		Console.WriteLine(e.GetType().Name + ": " + e.Message + Environment.NewLine + string.Join(Environment.NewLine, stack));
	}

	internal static void Added(MonoBehaviour b) {
		_behaviours.Add(b);
		if (b.gameObject.activeInHierarchy) Awake(b);
	}
	static void Awake(MonoBehaviour b) {
		b._awoken = true;
		Invoke(b, "Awake");
	}
	// After SetActive: wakes behaviours that became active, stops coroutines of ones that became inactive.
	internal static void ActiveChanged() {
		int n = _behaviours.Count;
		for (int i = 0; i < n; i++)
			if (!_behaviours[i]._awoken && !_behaviours[i]._destroyed && _behaviours[i].gameObject.activeInHierarchy) Awake(_behaviours[i]);
		foreach (Coroutine c in _coroutines)
			if (!c._owner.gameObject.activeInHierarchy) c._done = true;
	}

	internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name) {
		var c = new Coroutine { _routine = routine, _owner = owner, _name = name };
		_coroutines.Add(c);
		Step(c);
		return c;
	}
	internal static void StopCoroutines(MonoBehaviour owner, string name) {
		foreach (Coroutine c in _coroutines)
			if (c._owner == owner && c._name == name) c._done = true;
	}
	// Runs the coroutine to its next yield and notes what it waits for.
	static void Step(Coroutine c) {
		c._lastFrame = _frame;
		bool more;
		try {
			more = c._routine.MoveNext();
		} catch (Exception e) {
			LogException(e);
			more = false;
		}
		if (!more) {
			c._done = true;
			return;
		}
		c._wait = c._routine.Current;
		if (c._wait is WaitForSeconds w) c._resumeAt = Time.time + w._seconds;
	}
	static void StepCoroutines(bool endOfFrame) {
		int n = _coroutines.Count;
		for (int i = 0; i < n; i++) {
			Coroutine c = _coroutines[i];
			if (!c._done && Ready(c, endOfFrame)) Step(c);
		}
		_coroutines.RemoveAll(c => c._done);
	}
	static bool Ready(Coroutine c, bool endOfFrame) {
		if (c._wait is WaitForEndOfFrame) return endOfFrame;
		if (endOfFrame || c._lastFrame == _frame) return false;
		if (c._wait is WaitForSeconds) return Time.time >= c._resumeAt;
		if (c._wait is WWW www) return www.isDone;
		if (c._wait is Coroutine other) return other._done;
		return true;
	}

	internal static void QueueDestroy(Object obj) {
		if (obj._destroyQueued) return;
		obj._destroyQueued = true;
		_toDestroy.Add(obj);
	}
	static void DestroyQueued() {
		if (_toDestroy.Count == 0) return;
		foreach (Object obj in _toDestroy) Kill(obj);
		_toDestroy.Clear();
		Object.Sweep();
		_behaviours.RemoveAll(b => b._destroyed);
		foreach (Coroutine c in _coroutines)
			if (c._owner._destroyed) c._done = true;
		_coroutines.RemoveAll(c => c._done);
	}
	static void Kill(Object obj) {
		if (obj._destroyed) return;
		if (obj is GameObject go) {
			foreach (Transform child in go.transform._children.ToArray()) Kill(child.gameObject);
			foreach (Component c in go._components) c._destroyed = true;
			go.transform.parent?._children.Remove(go.transform);
		} else if (obj is Transform) {
			Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
			return;
		} else if (obj is Component component) {
			component.gameObject._components.Remove(component);
		}
		obj._destroyed = true;
	}
}

}
