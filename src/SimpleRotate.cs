using UnityEngine;

[System.Serializable]
public class SimpleRotate : MonoBehaviour {

    public Vector3 speed = new Vector3(20.0f, 15.0f, 5.0f);
	
	// Update is called once per frame
	public void Update () {
	   // Angles grow with absolute game time rather than per-frame deltas, so with the default
	   // speed the X axis sits at 200 degrees after 10 seconds.
	   transform.localEulerAngles = speed * Time.time;
	}
}
