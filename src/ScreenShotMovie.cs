using UnityEngine;

public class ScreenShotMovie : MonoBehaviour
{
    public string folder = "ScreenshotFolder";
    public int frameRate = 25;
    public int screenShotScale = 2;

	private string realFolder = string.Empty;
}
