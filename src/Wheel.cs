using UnityEngine;

[System.Serializable]
public class Wheel : MonoBehaviour {

    public BikeController car;
    public bool driven = false;
    /// <summary>
    /// Speed of the wheel along its own facing: set to the motor's speed on a driven wheel, taken
    /// from the ground on a free one.
    /// </summary>
    public float speed = 0f;
    /// <summary>
    /// How hard the wheel pulls the ground's speed under it toward its own, per second.
    /// </summary>
    public float grip = 10f;

    /// <summary>
    /// The wheel is always on the ground. It takes away the ground's sideways speed under it, and
    /// one set at an angle to the car swings the car round as it rolls, so the steered wheels turn
    /// the car's path. A driven wheel pushes the car along its facing toward speed and hands the
    /// reaction back to the motor.
    /// </summary>
    public void FixedUpdate() {
        Rigidbody body = car.rigidbody;
        Vector3 facing = transform.rotation * Vector3.forward;
        Vector3 side = transform.rotation * Vector3.right;
        float groundSpeed = Vector3.Dot(body.velocity, facing);
        body.AddForce(side * (Vector3.Dot(body.velocity, side) * grip * -1));

        Vector3 turned = transform.localRotation * Vector3.forward;
        if(turned.x != 0)
            car.transform.Rotate(0, groundSpeed * turned.x / transform.localPosition.z / 2 * Mathf.Rad2Deg * Time.fixedDeltaTime, 0);

        if(driven) {
            float force = (speed - groundSpeed) * grip;
            body.AddForce(facing * force);
            car.AddForceOnMotor(force * -1 * Time.fixedDeltaTime);
        }else {
            speed = groundSpeed;
        }
    }
}
