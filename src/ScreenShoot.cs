using System.IO;
using UnityEngine;

public class ScreenShoot : MonoBehaviour {

	public static Texture2D TakeScreenShot () {
		return Screenshot ();
	}

	private static Texture2D Screenshot () {
		int lWidth = Camera.main.pixelWidth; //from camera

		int lHeight = Camera.main.pixelHeight; //from camera

		Camera camera = Camera.main;
		RenderTexture renderTexture = new RenderTexture (lWidth, lHeight, 32);
		camera.targetTexture = renderTexture;

		Texture2D texScreenShot = new Texture2D (lWidth, lHeight, TextureFormat.ARGB32, false);

		camera.Render ();
		RenderTexture.active = renderTexture;
		texScreenShot.ReadPixels (new Rect (0, 0, lWidth, lHeight), 0, 0); //render
		texScreenShot.Apply ();
		camera.targetTexture = null;
		RenderTexture.active = null; // back active to default
		Destroy (renderTexture);

		return texScreenShot;
	}

	public static Texture2D SaveScreenshotToFile (string fileName) {
		Texture2D texture = Screenshot ();
		byte[] bytes = texture.EncodeToPNG ();
		File.WriteAllBytes (fileName, bytes);
		return texture;

	}

	public void Update () {
		if (Input.GetKeyDown (KeyCode.G)) {
			Application.CaptureScreenshot ("Test" + Random.Range (0, 1000000) + ".png", 4);
		}
	}
}
