/*
 * A chase camera that follows the selected player car in the other, non-normal mode. Unlike
 * CameraHandler, it keeps the car's x as well as its height and depth. It sits closer and lower,
 * with a 3.087 forward offset, a height of 8.1 and a distance of 11.087. Back_Controller destroys
 * it on Camera2 when leaving a game.
 */
using UnityEngine;

public class Camera_Handler_2 : MonoBehaviour {
	public static Camera_Handler_2 instance;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	 Vector3 pos;
	public float wantedRotationAngle;
    public float height = 8.1f;
	float wantedHeight;
	float currentRotationAngle;
	float currentHeight;
	public GameObject Main_Car;
    public Vector3 offset = Vector3.zero;
	Rigidbody carRigidBody;
    Vector3 rotateDir = Vector3.zero;
    public float distance = 11.087f;

	void Start () {
		instance = this;
		offset.z = 3.087f;
        // The car is captured once in Start from the current selection index.
        Main_Car = Game_Controller.Instance.Players_Car_list [Game_Controller.Instance.Current_car_index];
		carRigidBody = Main_Car.gameObject.GetComponent<Rigidbody>();
	}
		
	void Update () {
		
	}

	void LateUpdate(){

		if (!Main_Car.gameObject) return;
		// Skips the frame while there is no Rigidbody to read the car's speed from.
		if (!carRigidBody) return;

		rotateDir.z = (Input.acceleration.x * 30f);
		rotateDir.y = (Input.acceleration.x * 30f);

		wantedRotationAngle = Input.acceleration.x* 20f *Time.deltaTime;
		if (rotateDir.z > 25f){rotateDir.z = 25f;}
		else if (rotateDir.z < -25f){rotateDir.z = -25f;}
		rotateDir.x = 20f;
		// Starts from the car's full position, so the camera follows lateral moves as well as
		// height and depth.
		pos = new Vector3(Main_Car.gameObject.transform.position.x, (Main_Car.gameObject.transform.position.y)  , Main_Car.gameObject.transform.position.z);
        pos += Quaternion.AngleAxis(Main_Car.transform.rotation.z * -80, Vector3.up) * offset;
		wantedHeight = height + pos.y;
		currentRotationAngle = transform.eulerAngles.y;
		currentHeight = transform.position.y;
		// Speed sets the yaw damping, from 0 when stopped to 3 at about 13.3 units/s; for example,
		// 10 units/s gives 0.75 × 3 = 2.25.
		rotationDamping = Mathf.Lerp (0f, 3f, (carRigidBody.velocity.magnitude*3f/40));
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle,wantedRotationAngle , rotationDamping * Time.deltaTime);
		// Height eases toward 8.1 above the offset point at a rate of heightDamping per second.
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);

		Quaternion currentRotation = Quaternion.Euler (0f, currentRotationAngle, 0f);
		transform.position = pos;
		// Pulls the camera back 11.087 units from the offset point along the damped yaw.
		transform.position -= currentRotation * Vector3.forward * distance;

		transform.position = new Vector3(transform.position.x, currentHeight , transform.position.z);
	
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(20f, transform.rotation.y,Main_Car.gameObject.transform.rotation.z * 30f), Time.deltaTime * 50f);
		// LookAt sets the final facing toward the offset point ahead of the car.
		transform.LookAt (pos);
	}
}
