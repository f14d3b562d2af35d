// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public partial class Texture : Object {
	public virtual int height { get; set; }
	public virtual int width { get; set; }
	public TextureWrapMode wrapMode { get; set; }
}

}
