/*
 * Clicking calls MainGame.BackToFlash with "backButton". MainGO is looked up by name in Start, so
 * it must exist by then.
 */
using UnityEngine;

[System.Serializable]
public class ButtonBack : MonoBehaviour {

    private GameObject mainGO;

	// Use this for initialization
    public void Start() {
        mainGO = GameObject.Find("MainGO");
    }
    public void OnMouseDown() {
        (mainGO.GetComponent(typeof(MainGame)) as MainGame).BackToFlash("backButton");
    }
}
