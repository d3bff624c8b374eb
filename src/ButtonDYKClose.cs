/*
 * Clicking unpauses the game through MainGame and moves the orb message holder to x = -1.
 */
using UnityEngine;

[System.Serializable]
public class ButtonDYKClose : MonoBehaviour {

    public GameObject orbMessageHolder;
    public GameObject mainGO;

    public void OnMouseDown() {
		(mainGO.GetComponent(typeof(MainGame)) as MainGame).UnPauseGame();
        Vector3 tempPos = orbMessageHolder.transform.position;
        tempPos.x = -1;
        orbMessageHolder.transform.position = tempPos;
    }
}
