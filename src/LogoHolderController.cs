/*
 * Start runs as a coroutine: it downloads the image at the fixed address set in the constructor,
 * waits, then loads it into this GUITexture's texture.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LogoHolderController : MonoBehaviour {

    private string url;
    
    public LogoHolderController() {
        url = "http://logos.example/projects/tron/img/tronLogoUI.png";
    }

    public IEnumerator Start() {
        WWW www = new WWW(url);
        yield return www;
        www.LoadImageIntoTexture(guiTexture.texture as Texture2D);
    }
}
