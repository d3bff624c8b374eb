/*
 * Clicking starts MainGame.CancelConfirm as a coroutine and moves the confirm message holder to x
 * = -1.
 */
using UnityEngine;

[System.Serializable]
public class ButtonCancelConfirm : MonoBehaviour {

    public GameObject confirmMessageHolder;
    public GameObject mainGO;

    public void OnMouseDown() {
        (mainGO.GetComponent(typeof(MainGame)) as MainGame).StartCoroutine_Auto((mainGO.GetComponent(typeof(MainGame)) as MainGame).CancelConfirm());
        Vector3 tempPos = confirmMessageHolder.transform.position;
        tempPos.x = -1;
        confirmMessageHolder.transform.position = tempPos;
    }
}
