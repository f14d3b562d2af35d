// Stand-in for the engine: a plain replacement that lets the project's code run.
namespace UnityEngine {

public sealed partial class TextAsset : Object {
	public string text { get; internal set; }
}

}
