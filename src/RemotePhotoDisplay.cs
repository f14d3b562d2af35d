/*
 * An empty class whose constructor does nothing.
 */
using UnityEngine;

public class RemotePhotoDisplay {
	public RemotePhotoDisplay () {
	}
}
