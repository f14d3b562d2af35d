// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public enum AudioDataLoadState { Unloaded, Loaded, Failed }

}
