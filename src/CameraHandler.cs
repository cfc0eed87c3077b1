/*
 * A chase camera that follows the selected player car in normal mode and is destroyed by
 * Back_Controller when leaving a game. LateUpdate runs after the car has moved for the frame, so
 * the camera tracks its current position. The camera's x is pinned to 0 while it keeps the car's
 * height and depth.
 */
using UnityEngine;

public class CameraHandler : MonoBehaviour {
	public static CameraHandler instance;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	Vector3 pos;
	public float wantedRotationAngle;
	public float height = 34f, distance = 34f;
	float wantedHeight;
	float currentRotationAngle;
	float currentHeight;
	public GameObject Main_Car;
	public Vector3 offset = Vector3.zero;
	Rigidbody carRigidBody;
	Vector3 rotateDir = Vector3.zero;

	void Start () {
		instance = this;
		offset.z = 10f;
		// The car is picked once in Start, so changing Current_car_index afterwards does not
		// retarget this camera.
		Main_Car = Game_Controller.Instance.Players_Car_list [Game_Controller.Instance.Current_car_index];
		carRigidBody = Main_Car.gameObject.GetComponent<Rigidbody>();
	}
		
	void Update () {
		
	}

	void LateUpdate(){

		if (!Main_Car.gameObject) return;
		if (!carRigidBody) return;

		rotateDir.z = (Input.acceleration.x * 30f);
		rotateDir.y = (Input.acceleration.x * 30f);

		wantedRotationAngle = Input.acceleration.x* 20f *Time.deltaTime;
		if (rotateDir.z > 25f){rotateDir.z = 25f;}
		else if (rotateDir.z < -25f){rotateDir.z = -25f;}
		rotateDir.x = 20f;

		// x is fixed at 0, so the camera stays on the world's center line whatever the car's x.
		pos = new Vector3(0f, (Main_Car.gameObject.transform.position.y)  , Main_Car.gameObject.transform.position.z);
		// The z component of the car's rotation quaternion, scaled by -80, is used as a yaw in
		// degrees to swing the 10-unit forward offset.
		pos += Quaternion.AngleAxis(Main_Car.transform.rotation.z * -80, Vector3.up) * offset;
		wantedHeight = height + pos.y;

		currentRotationAngle = transform.eulerAngles.y;
		currentHeight = transform.position.y;

		// Lerp clamps its factor to 0..1, so damping grows with speed up to 3 at about 13.3
		// units/s. For example, 6.67 gives 1.5, and a stopped car gives 0, which freezes yaw.
		rotationDamping = Mathf.Lerp (0f, 3f, (carRigidBody.velocity.magnitude*3f/40));
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle,wantedRotationAngle , rotationDamping * Time.deltaTime);
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);

		Quaternion currentRotation = Quaternion.Euler (0f, currentRotationAngle, 0f);
		transform.position = pos;
		transform.position -= currentRotation * Vector3.forward * distance;

		transform.position = new Vector3(transform.position.x, currentHeight , transform.position.z);

		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(20f, transform.rotation.y,Main_Car.gameObject.transform.rotation.z * 30f), Time.deltaTime * 50f);
		// LookAt sets the final orientation, aiming at the offset point.
		transform.LookAt (pos);
	}
}
