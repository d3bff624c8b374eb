/*
 * Clicking starts MainGame.JumpOutOfUnity as a coroutine and moves the confirm message holder to x
 * = -1.
 */
using UnityEngine;

[System.Serializable]
public class ButtonCloseConfirmBackToFlash : MonoBehaviour {

    public GameObject confirmMessageHolder;
    public GameObject mainGO;

    public void OnMouseDown() {
        (mainGO.GetComponent(typeof(MainGame)) as MainGame).StartCoroutine_Auto((mainGO.GetComponent(typeof(MainGame)) as MainGame).JumpOutOfUnity());
        Vector3 tempPos = confirmMessageHolder.transform.position;
        tempPos.x = -1;
        confirmMessageHolder.transform.position = tempPos;
    }
}
