/*
 * Each click switches the global AudioListener volume between 0 and 1. volumeIsUp starts true, so
 * the first click mutes.
 */
using UnityEngine;

[System.Serializable]
public class ButtonVol : MonoBehaviour {

    private bool volumeIsUp;
    
    public ButtonVol() {
        volumeIsUp = true;
    }

    public void OnMouseDown() {
        if(volumeIsUp) {
            volumeIsUp = false;
            AudioListener.volume = 0;
        }else {
            volumeIsUp = true;
            AudioListener.volume = 1;
        }
    }
}
