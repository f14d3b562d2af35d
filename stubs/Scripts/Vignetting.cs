// Stand-in for the engine assets' Vignetting image effect: a plain replacement that draws nothing.
using UnityEngine;

public class Vignetting : MonoBehaviour {
}
