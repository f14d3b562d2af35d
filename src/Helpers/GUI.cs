using UnityEngine;

namespace Helpers
{
	public static class GUI
	{
		/// <summary>
		/// Starts a GUILayout block centred on the screen; close it with EndCentered.
		/// </summary>
		public static void BeginCentered()
		{
			GUILayout.BeginArea(new Rect(0f, 0f, Screen.width, Screen.height));
			GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.BeginVertical();
		}

		public static void EndCentered()
		{
			GUILayout.EndVertical();
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
			GUILayout.EndArea();
		}

		/// <summary>
		/// A rect with y from the top (GUI) to one with y from the bottom (screen, Camera.pixelRect).
		/// </summary>
		public static Rect GUI2ScreenSpace(Rect rect)
		{
			return new Rect(rect.x, Screen.height - rect.y - rect.height, rect.width, rect.height);
		}

		/// <summary>
		/// A screen position (y from the bottom) to GUI space (y from the top).
		/// </summary>
		public static Vector3 Screen2GUISpace(Vector3 screenPosition)
		{
			return new Vector3(screenPosition.x, Screen.height - screenPosition.y, screenPosition.z);
		}
	}
}
