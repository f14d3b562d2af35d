/*
 * Callback delegate that receives a single UnityEngine Color value.
 */
using UnityEngine;

public delegate void NanoColorDelegate(Color color);
