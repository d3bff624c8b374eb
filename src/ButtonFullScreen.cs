/*
 * Each click switches between fullscreen and windowed mode.
 */
using UnityEngine;

[System.Serializable]
public class ButtonFullScreen : MonoBehaviour {

    public void OnMouseDown() {
        Screen.fullScreen = !Screen.fullScreen;
    }
}
