// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public enum KeyCode { Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Escape, LeftAlt, LeftApple, LeftShift, Return, Space }

}
