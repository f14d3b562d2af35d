// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public sealed partial class Event {
	public static Event current { get; set; }
	public Vector2 delta { get; set; }
	public KeyCode keyCode { get; set; }
	public EventType type { get; set; }
}

}
