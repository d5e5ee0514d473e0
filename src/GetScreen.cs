/*
 * Converts between screen and world points through the camera named "GUI Camera" when one exists,
 * otherwise through Camera.main, and derives the world-space edges and size of the screen.
 */
using UnityEngine;

public static class GetScreen
{
	static string cameraName = "GUI Camera";

	public static Vector3 ScreenToWorldPoint( Vector3 point)
	{
		var myCamera = Camera.main;
		for (int i = 0; i < Camera.allCamerasCount; i++) {
			// No break: if several cameras share the name, the last one listed wins.
			if ( Camera.allCameras[i].name == cameraName)
				myCamera = Camera.allCameras[i];
		}
		return myCamera.ScreenToWorldPoint(point);
	}
	public static Vector2 WorldToScreenPoint( Vector3 point)
	{
		var myCamera = Camera.main;
		for (int i = 0; i < Camera.allCamerasCount; i++) {
			if ( Camera.allCameras[i].name == cameraName)
				myCamera = Camera.allCameras[i];
		}
		return myCamera.WorldToScreenPoint(point);
	}

	public static float left { 
		get {
			// left and bottom come from the screen's lower-left pixel, right and top from its
			// upper-right pixel, each with a fresh camera search.
			return ScreenToWorldPoint(new Vector3(0, 0, 0)).x;
		}
	}

	public static float right {
		get {
			return ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0)).x;
		}
	}

	public static float bottom {
		get {
			return ScreenToWorldPoint(new Vector3(0, 0, 0)).y;
		}
	}

	public static float top {
		get {
			return ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0)).y;
		}
	}

	public static float width {
		get {
			return right - left;
		}
	}

	public static float height {
		get {
			return top - bottom;
		}
	}
}
