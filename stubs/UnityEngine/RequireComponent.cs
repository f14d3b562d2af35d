// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;

namespace UnityEngine {

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
public sealed partial class RequireComponent : System.Attribute {
	internal readonly Type _type;

	public RequireComponent(Type requiredComponent) { _type = requiredComponent; }
}

}
