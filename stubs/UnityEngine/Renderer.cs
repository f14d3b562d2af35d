// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine {

// Draws nothing; keeps its materials and gives the world bounds of its ParticleSystem's particles or its MeshFilter's mesh.
public partial class Renderer : Component {
	Material[] _materials = new Material[0];
	bool _instanced;

	public bool enabled { get; set; } = true;
	public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;

	public Bounds bounds {
		get {
			ParticleSystem particles = GetComponent<ParticleSystem>();
			if (particles != null) return particles.WorldBounds();
			MeshFilter filter = GetComponent<MeshFilter>();
			if (filter != null && filter.sharedMesh != null) return GeometryUtility.WorldBounds(filter.sharedMesh.bounds, transform.localToWorldMatrix);
			return new Bounds(transform.position, new Vector3(0, 0, 0));
		}
	}

	public Material sharedMaterial {
		get { return _materials.Length > 0 ? _materials[0] : null; }
		set {
			_materials = new Material[] { value };
			_instanced = false;
		}
	}

	// The first read makes this renderer its own copies of the shared materials, as the engine does.
	public Material material {
		get {
			Instantiate();
			return sharedMaterial;
		}
		set {
			_materials = new Material[] { value };
			_instanced = true;
		}
	}

	public Material[] materials {
		get {
			Instantiate();
			return (Material[])_materials.Clone();
		}
		set {
			_materials = (Material[])(value ?? new Material[0]).Clone();
			_instanced = true;
		}
	}

	void Instantiate() {
		if (_instanced) return;
		for (int i = 0; i < _materials.Length; i++) {
			if (_materials[i] != null) _materials[i] = new Material(_materials[i]);
		}
		_instanced = true;
	}
}

}
