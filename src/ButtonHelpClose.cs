/*
 * Clicking unpauses the game through MainGame, then turns off the help screen and all of its
 * children.
 */
using UnityEngine;

[System.Serializable]
public class ButtonHelpClose : MonoBehaviour {

    public GameObject helpScreen;
    public GameObject mainGO;

    public void OnMouseDown() {
		(mainGO.GetComponent(typeof(MainGame)) as MainGame).UnPauseGame();
        helpScreen.gameObject.SetActiveRecursively(false);
    }
}
