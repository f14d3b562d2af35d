// Stand-in for the engine: a plain replacement that lets the project's code run.
namespace UnityEngine {

public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3 }

}
