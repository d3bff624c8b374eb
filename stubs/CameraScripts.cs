// Stand-ins for the outside camera and effect scripts the scene carries: SmoothLookAt (turns its
// object smoothly to face its target), SmoothFollow (keeps the camera behind and above its
// target), and the image effect RadialBlur and trail renderer TronTrail, which only hold the
// value the scripts set.
using UnityEngine;

public class SmoothLookAt : MonoBehaviour
{
	public Transform target;
	public float damping = 6;

	public void LateUpdate()
	{
		if (target)
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(target.position - transform.position), Time.deltaTime * damping);
	}
}

public class SmoothFollow : MonoBehaviour
{
	public Transform target;
	public float distance = 4;
	/// <summary>The distance eases toward this one.</summary>
	public float newDistance = 4;
	public float height = 0.2f;
	public float heightDamping = 6.5f;

	public void LateUpdate()
	{
		if (!target) return;
		distance = Mathf.Lerp(distance, newDistance, Time.deltaTime * 2);
		float y = Mathf.Lerp(transform.position.y, target.position.y + height, Time.deltaTime * heightDamping);
		Vector3 behind = target.position - target.rotation * Vector3.forward * distance;
		transform.position = new Vector3(behind.x, y, behind.z);
		transform.LookAt(target.position, Vector3.up);
	}
}

public class RadialBlur : MonoBehaviour
{
	public float blurStrength;
}

public class TronTrail : MonoBehaviour
{
	public float height;
}
