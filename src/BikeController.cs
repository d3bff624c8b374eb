/*
 * Moves the player vehicle in one of two modes, chosen each physics step by MainGame.isOnLightJet.
 * In flight mode, FixedUpdate moves the object forward at flightSpeed, turns it from input and
 * levels it out. Otherwise a small motor model sets motorSpeed, which then drives the Wheel
 * scripts, audio, trail and speedometer. Update leans the lightCycle model and adjusts
 * flightSpeed, which wall hits in flight lower for about two seconds. The wheel script fields are
 * set only in Main, so Main must have run before the drive branch uses them.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BikeController : MonoBehaviour {

    public GameObject mainGO;
    
    //Control values
    public Transform tronTrail; // trail the light cycle leaves behind it
    public Transform lightCycle; // where we rotate the cycle
    public TextMesh speedometer;
    public GUIText speedometerGUI;
    public GameObject gridReflection;
    public GameObject gridHolder;
    public GameObject outlandsCenterHolder;
    public Transform wheelFL;
    public Transform wheelFR;
    public Transform wheelBL;
    public Transform wheelBR;

    public bool frontWheelSteering = false;
    public bool rearWheelSteering = false;
    public bool frontWheelDrive = false;
    public bool rearWheelDrive = false;

    public float minSteeringAngle = 0;
    public float maxSteeringAngle = 0;

    public float highSpeed = 0;

    public float motorMass = 1;
    public float motorDrag = 0;
    public float maxAcceleration = 0;
    public float maxMotorSpeed = 0;
    public float minTorque = 0;
    public float maxTorque = 0;
    public float curSpeed = 0;

    public bool isBoosting = false;
    public GameObject sparks;

    public Vector3 centerOfMass;

    private Wheel scriptWheelFL;
    private Wheel scriptWheelFR;
    private Wheel scriptWheelBL;
    private Wheel scriptWheelBR;

    public float steeringInput = 0f;
    public float motorInput = 0f;

    public float motorTorque = 1;
    public float motorAccel = 0f;
    public float motorSpeed = 0f;
    public float steeringAngle = 0f;

    private float triggerRight = 1;
    private float triggerLeft = -1;
    private float triggerNet = 0;

    
    private float keyboardVerticalInput = 0f;
    private int rotationx = 0;
    private int rotationy = 0;
    private int rotationz = 0;
    private float flightSpeed = 40;
    private bool lightJetRotated = false;
    
    private float hitWallSpeed;
    private bool hittingWall = false;

    public void Start() {
        // hitWallSpeed starts at the initial flightSpeed of 40 and is otherwise changed only when
        // a collision happens in flight.
        hitWallSpeed = flightSpeed;
    }

    // Update is called once per frame
    public void FixedUpdate() {
        if(!MainGame.gameIsPaused) {
            
                triggerRight = Input.GetAxis("TriggerRight");
                triggerLeft = Input.GetAxis("TriggerLeft");
                // The net trigger is right minus left, clamped to [-1, 1]. For example, right 1
                // and left -1 gives 2, which is clamped to 1.
                triggerNet = triggerRight - triggerLeft;
                if(triggerNet < -1) triggerNet = -1;
                else if(triggerNet > 1) triggerNet = 1;
                keyboardVerticalInput = Input.GetAxis("Vertical");
                // Reverse keyboard input is doubled, so full back gives -2 while full forward
                // gives only 1.
                if(keyboardVerticalInput < 0) keyboardVerticalInput *= 2;
                // While boosting, a fixed throttle of 1.5 replaces all trigger and keyboard input.
                if(isBoosting) {
                    motorInput = 1.5f;
                }else { 
                    motorInput = triggerNet + keyboardVerticalInput;
                }
                steeringInput = Input.GetAxis("Horizontal");
            

            float verticalLT = Input.GetAxis("Vertical") * -1;

            if(MainGame.isOnLightJet) {

                transform.Translate(Vector3.forward * Time.deltaTime * flightSpeed);

                // Altitude is clamped to the range 2 to 200 after each forward move.
                if(transform.position.y > 200) {
                    Vector3 clampedPos = transform.position;
                    clampedPos.y = 200;
                    transform.position = clampedPos;
                }
                if(transform.position.y < 2) {
                    Vector3 clampedPos = transform.position;
                    clampedPos.y = 2;
                    transform.position = clampedPos;
                }

                transform.Rotate(Time.deltaTime * (70 * (verticalLT * -1)), 0, 0);
                transform.Rotate(0, Time.deltaTime * (100 * steeringInput), 0);

                // Euler angles are cut to whole degrees for the leveling checks below.
                rotationx = (int) transform.eulerAngles.x;
                rotationy = (int) transform.eulerAngles.y;
                rotationz = (int) transform.eulerAngles.z;
                // When Vertical is not held, pitch turns back toward 0 at 100 degrees per second.
                // Angles 1 to 179 turn down and angles above 180 turn up; exactly 0 or 180 get no
                // correction.
                if(rotationx > 0 && rotationx < 180 && !Input.GetButton("Vertical")) transform.Rotate(Time.deltaTime * -100, 0, 0);
                if(rotationx > 0 && rotationx > 180 && !Input.GetButton("Vertical")) transform.Rotate(Time.deltaTime * 100, 0, 0);
                // Roll is pulled to the nearer of 0 or 180: angles in 1-89 and 181-269 turn
                // negative, and angles in 91-179 and above 270 turn positive.
                if(lightJetRotated != true) {
                    if(rotationz > 0 && rotationz < 90 && !Input.GetButton("Horizontal")) transform.Rotate(0, 0, Time.deltaTime * -100);
                    if(rotationz > 0 && rotationz > 270 && !Input.GetButton("Horizontal")) transform.Rotate(0, 0, Time.deltaTime * 100);
                    if(rotationz > 180 && rotationz < 270 && !Input.GetButton("Horizontal")) transform.Rotate(0, 0, Time.deltaTime * -100);
                    if(rotationz < 180 && rotationz > 90 && !Input.GetButton("Horizontal")) transform.Rotate(0, 0, Time.deltaTime * 100);
                }

                audio.volume = 0.2f;
                tronTrail.gameObject.active = true;
                
                // The flight speedometer shows three times flightSpeed, so 40 reads "120".
                speedometerGUI.text = (flightSpeed * 3).ToString("f0");
            }else {

                // steering animations
                if(frontWheelSteering)
                    wheelFL.localRotation = wheelFR.localRotation = Quaternion.LookRotation(new Vector3(steeringInput * (steeringAngle / 90), 0, 1 + -1 * Mathf.Abs(steeringInput * (steeringAngle / 90))));
                // The wheel direction has x = input × steeringAngle/90 and z = 1 − |x|. For
                // example, full input at 45 degrees gives (0.5, 0, 0.5), which is a 45-degree
                // turn; the rear wheels negate x, so they turn the opposite way.
                if(rearWheelSteering)
                    wheelBL.localRotation = wheelBR.localRotation = Quaternion.LookRotation(new Vector3(steeringInput * -1 * (steeringAngle / 90), 0, 1 + -1 * Mathf.Abs(steeringInput * (steeringAngle / 90))));

                // motor animations
                if(frontWheelDrive || rearWheelDrive) {
                    motorTorque = Mathf.Lerp(maxTorque / 30, minTorque / 30, motorSpeed / maxMotorSpeed) * Mathf.Abs(motorInput);
                    if(motorTorque < 1) motorTorque = 1;
                    // Acceleration falls linearly to 0 at maxMotorSpeed, so half of top speed
                    // gives half of maxAcceleration. The steering angle narrows from max to min as
                    // the rigidbody's speed approaches highSpeed.
                    motorAccel = Mathf.Lerp(maxAcceleration, 0, motorSpeed / maxMotorSpeed);
                    steeringAngle = Mathf.Lerp(maxSteeringAngle, minSteeringAngle, rigidbody.velocity.magnitude / highSpeed);

                    // Reverse speed stops at -10. With no input, any speed below 0.1, including a
                    // negative one, snaps to 0.1, so coasting never fully stops or rolls backward.
                    motorSpeed += (motorInput * motorAccel / motorMass * Time.fixedDeltaTime);
                    if(motorSpeed < -10) motorSpeed = -10;
                    if(motorInput == 0 && motorSpeed < 0.1f) motorSpeed = 0.1f;

                    if(frontWheelDrive) scriptWheelFL.speed = scriptWheelFR.speed = motorSpeed;
                    if(rearWheelDrive) scriptWheelBL.speed = scriptWheelBR.speed = motorSpeed;

                    // Pitch is 0.55 at rest and reaches the 1.2 cap before top speed; at half of
                    // maxMotorSpeed it is 0.975.
                    audio.pitch = motorSpeed / maxMotorSpeed * 0.85f + 0.55f;
                    if(audio.pitch > 1.2f) audio.pitch = 1.2f;

                    // Volume runs from 0.1 at rest to 0.35 at maxMotorSpeed.
                    audio.volume = Mathf.Abs(0.1f + motorSpeed / maxMotorSpeed * 0.25f);

                    // Drag takes away a share of speed each step, and higher torque weakens it.
                    // With drag 2, torque 1 and a step of 0.02, it removes 4% per step.
                    motorSpeed += (motorSpeed * -1) * (motorDrag / motorTorque) * Time.fixedDeltaTime;



                    // Inside this branch the jet flag is always false, so the trail shows only at
                    // a motorSpeed of 0.1 or more.
                    if(motorSpeed < 0.1f && !MainGame.isOnLightJet) tronTrail.gameObject.active = false;
                    else tronTrail.gameObject.active = true;

                    if(motorSpeed < 0) {
                    }
                }

                // Forward speed is shown four times larger, but reverse is shown as is: -10
                // becomes -40 and is then divided back to -10.
                curSpeed = motorSpeed * 4;
                if(curSpeed < 0) curSpeed /= 4;

                speedometerGUI.text = curSpeed.ToString("f0");
            }
        }
    }
    
    public void Update() {
        if(!MainGame.gameIsPaused) {
            // The model leans by writing the raw quaternion z component, so full input gives
            // -0.0625. When input is zero nothing is written, so the last lean stays.
            float horizontalLT = (Input.GetAxis("Horizontal") / 16) * -1;
            
            if(horizontalLT != 0) {
                Quaternion cycleRotation = lightCycle.localRotation;
                cycleRotation.z = horizontalLT;
                lightCycle.localRotation = cycleRotation;
            }
            
            // In flight mode the lean doubles to 1/8 and is written every frame, even at zero, so
            // it overrides the write above.
            if(MainGame.isOnLightJet) {
                horizontalLT = (Input.GetAxis("Horizontal") / 8) * -1;
                Quaternion jetRotation = lightCycle.localRotation;
                jetRotation.z = horizontalLT;
                lightCycle.localRotation = jetRotation;
            }
            
            // check if we're close to the VG or Grid
            float distNearVG = Vector3.Distance(outlandsCenterHolder.transform.position, transform.position);
            float distNearGrid = Vector3.Distance(gridHolder.transform.position, transform.position);
        }
        // This and the lines below run even while paused, changing speed by 1 per frame within 15
        // to 100. While hittingWall is set, speed drains toward 15.
        if(Input.GetKey(KeyCode.Comma) || hittingWall) {
            flightSpeed -= 1;
            if(flightSpeed < 15) flightSpeed = 15;
        }
        if(Input.GetKey(KeyCode.Period)) {
            flightSpeed += 1;
            if(flightSpeed > 100) flightSpeed = 100;
        }

        // Holding Comma from 50 lowers the speed to 40, where this +1 cancels the −1. Only a wall
        // hit skips this recovery and lets the speed go below 40.
        if(flightSpeed < 40 && !hittingWall) flightSpeed += 1;
    }

    public void OnTriggerEnter(Collider other) {
        // Entering a trigger named "Boundary" starts MainGame's boundary warning as a coroutine.
        if(other.name == "Boundary") (mainGO.GetComponent(typeof(MainGame)) as MainGame).StartCoroutine_Auto((mainGO.GetComponent(typeof(MainGame)) as MainGame).ShowBoundaryWarning());
    }

    /// <summary>
    /// Because this returns IEnumerator, Unity runs it as a coroutine. In flight, hittingWall stays
    /// set for about two seconds, with a brief kinematic toggle in the middle. Overlapping hits
    /// start separate coroutines, and the first one to finish clears the flag.
    /// </summary>
    public IEnumerator OnCollisionEnter(Collision collision) {
        if(MainGame.isOnLightJet) {
            hitWallSpeed = flightSpeed;
            hittingWall = true;
            yield return new WaitForSeconds(1);
            rigidbody.isKinematic = true;
            yield return new WaitForSeconds(0.01f);
            rigidbody.isKinematic = false; 
            yield return new WaitForSeconds(1);
            hittingWall = false;
        }else {
            // On the ground, each collision spawns a sparks copy at the vehicle's current position
            // and rotation.
            Vector3 sparkPos = new Vector3(transform.position.x, transform.position.y, transform.position.z);
            GameObject mySpark = Instantiate(sparks, sparkPos, transform.rotation) as GameObject;
        }
    }

    public void AddForceOnMotor(float force) {
        // Forces within ±0.001 count as zero. The rest is divided by motorTorque, which starts at
        // 1 and stays at 1 or more after each drive step.
        if(force > -0.001f && force < 0.001f) force = 0;
        motorSpeed += force / motorTorque;
    }

    /// <summary>
    /// This sets the center of mass, fetches the Wheel component on each wheel, points each one
    /// back at this controller and marks the wheels on the driven axle.
    /// </summary>
    public void Main() {
        rigidbody.centerOfMass = centerOfMass;
        scriptWheelFL = wheelFL.GetComponent( typeof( Wheel ) ) as Wheel;
        scriptWheelFR = wheelFR.GetComponent( typeof( Wheel ) ) as Wheel;
        scriptWheelBL = wheelBL.GetComponent( typeof( Wheel ) ) as Wheel;
        scriptWheelBR = wheelBR.GetComponent( typeof( Wheel ) ) as Wheel;

        scriptWheelFL.car = this;
        scriptWheelFR.car = this;
        scriptWheelBL.car = this;
        scriptWheelBR.car = this;

        if(frontWheelDrive){
            scriptWheelFL.driven = true;
            scriptWheelFR.driven = true;
        }

        if(rearWheelDrive){
            scriptWheelBL.driven = true;
            scriptWheelBR.driven = true;
        }
    }
}
