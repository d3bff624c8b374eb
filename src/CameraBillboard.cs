using UnityEngine;

[System.Serializable]
public class CameraBillboard : MonoBehaviour {

    private Camera m_Camera;

    // Use this for initialization
    public void Start () {
        m_Camera = GameObject.Find("CameraMain").camera;
    }
	
	// Update is called once per frame
	public void Update () {
        // Turns this object to face the same way as the camera, keeping the camera's up, so it
        // always faces the view.
        transform.LookAt(transform.position + m_Camera.transform.rotation * Vector3.forward,
        m_Camera.transform.rotation * Vector3.up);
	}
}
