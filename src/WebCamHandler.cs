using UnityEngine;

/// <summary>
/// Shows the device camera's picture on Game's photocamTexture and switches between the back and
/// front cameras.
/// </summary>
public class WebCamHandler : MonoBehaviour
{
    public static WebCamHandler Instance;
    public WebCamTexture webCamTexture;

    /// <summary>
    /// Index into WebCamTexture.devices; 0 is the first (back) camera.
    /// </summary>
    public int deviceIndex;

    void Awake()
    {
        Instance = this;
    }

    public void StartWebCam()
    {
        if (webCamTexture != null)
        {
            webCamTexture.Stop();
        }
        webCamTexture = new WebCamTexture(WebCamTexture.devices[deviceIndex].name, Screen.width, Screen.height);
        Game.I.photocamTexture.GetComponent<UITexture>().mainTexture = webCamTexture;
        webCamTexture.Play();
    }

    public void SwitchModeCamera()
    {
        deviceIndex = (deviceIndex + 1) % WebCamTexture.devices.Length;
        StartWebCam();
    }
}
