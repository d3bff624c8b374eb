/*
 * Clicking pauses the game through MainGame, then turns on the help screen and all of its
 * children.
 */
using UnityEngine;

[System.Serializable]
public class ButtonHelp : MonoBehaviour {

    public GameObject helpScreen;
    public GameObject mainGO;

    public void OnMouseDown() {
		(mainGO.GetComponent(typeof(MainGame)) as MainGame).PauseGame();
        helpScreen.gameObject.SetActiveRecursively(true);
    }
}
