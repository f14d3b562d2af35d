/*
 * Holds an OSC address and a list of boxed values, with read-only properties that read the first
 * value as float, int or bool. Each property tries the matching unbox first, then an int or float
 * fallback, and returns 0 or false when the list is empty or neither unbox succeeds.
 */
using UnityEngine;

using System.Net.Sockets;

using System.Collections;

//
// ########################   OSC message   #####################
//

public class OSCMessage {
	
	public string address;			// osc address
	public ArrayList values;		// ArrayList of values
	
	
	public OSCMessage() {
		values = new ArrayList();
	}
	
	public OSCMessage(string address, object message) {
		this.address = address;
		values = new ArrayList();
		values.Add(message);
	}
	
		
	// ########################   Convenience functions 1   #####################
	// properties for casting the 1st item in the values collection to
	// int, float, bool
	// 
	// usage: messageName.floatValue; returns float
	
	public float floatValue {
		get {
			if (values.Count > 0){
				
				try {
					// Unboxing needs the exact stored type, so a boxed int or double throws here
					// and falls to the catch.
					float casted = (float) values[0];
					return casted;
				} catch {
					try {
						int castedI = (int) values[0];
						return castedI;
					} catch {
						return 0f;
					}
				}
				
			} else {
				return 0f;
			}
		}	
	}
	
	public int intValue {
		get {
			if (values.Count > 0){
				
				try {
					int casted = (int) values[0];
					return casted;
				} catch {
					try {
						float castedF = (float) values[0];
						// A float falls back by rounding, so 2.7f gives 3.
						return Mathf.RoundToInt(castedF);
					} catch {
						return 0;
					}
				}
				
			} else {
				return 0;
			}
		}	
	}
	
	public bool boolValue {
		get {
			if (values.Count > 0){
				
				try {
					bool casted = (bool) values[0];
					return casted;
				} catch {
					try {
						int castedI = (int) values[0];
						// Nonzero ints such as -1 read as true.
						return castedI != 0;
					} catch {
						return false;
					}
				}
				
			} else {
				return false;
			}
		}	
	}
	
}
