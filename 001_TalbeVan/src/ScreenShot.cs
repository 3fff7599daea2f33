using UnityEngine;
using System;
using System.Collections;
using System.IO;

/// <summary>
/// Captures part of the screen to a PNG under Application.persistentDataPath, for sharing.
/// </summary>
public class ScreenShot
{
	const string FILE_NAME = "screenshot.png";

	/// <summary>
	/// The file last written, or null when the last capture failed.
	/// </summary>
	public string imagePath;
	public bool isLastScreenShotSuccessful;

	/// <summary>
	/// Waits for the end of the frame, so the picture holds what was drawn, then reads the box
	/// (screen pixels from the bottom left; the part off the screen is cut) and writes it.
	/// </summary>
	public IEnumerator EncodeScreenShot (Rect screenBox) {
		isLastScreenShotSuccessful = false;
		imagePath = null;
		yield return new WaitForEndOfFrame();

		float xMin = Mathf.Max(0, screenBox.xMin), yMin = Mathf.Max(0, screenBox.yMin);
		float xMax = Mathf.Min(Screen.width, screenBox.xMax), yMax = Mathf.Min(Screen.height, screenBox.yMax);
		int width = (int)(xMax - xMin), height = (int)(yMax - yMin);
		if (width <= 0 || height <= 0) {
			Debug.LogError("ScreenShot: the box " + screenBox + " is off the screen");
			yield break;
		}

		Texture2D texture = new Texture2D(width, height, TextureFormat.RGB24, false);
		texture.ReadPixels(new Rect(xMin, yMin, width, height), 0, 0);
		texture.Apply();
		byte[] png = texture.EncodeToPNG();
		UnityEngine.Object.Destroy(texture);

		string path = Path.Combine(Application.persistentDataPath, FILE_NAME);
		try {
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllBytes(path, png);
			imagePath = path;
			isLastScreenShotSuccessful = true;
		} catch (Exception e) {
			Debug.LogError("ScreenShot: could not write " + path + ": " + e.Message);
		}
	}
}
