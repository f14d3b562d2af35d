// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public sealed partial class MeshFilter : Component {
	Mesh _mesh;

	// Like the engine, asking for the mesh when there is none makes an empty one.
	public Mesh mesh {
		get {
			if (_mesh == null) _mesh = new Mesh();
			return _mesh;
		}
		set { _mesh = value; }
	}
	public Mesh sharedMesh { get { return _mesh; } set { _mesh = value; } }
}

}
