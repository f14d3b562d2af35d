// Stand-in for the engine assets' RefractionDistortion image effect: a plain replacement that draws nothing.
using UnityEngine;

public class RefractionDistortion : MonoBehaviour {
}
