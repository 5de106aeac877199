using UnityEngine;

/// <summary>
/// Race camera: keeps behind and above its target, facing the target's heading, and sees as far
/// as the view distance saved on the options screen.
/// </summary>
public class MotorCamera : MonoBehaviour {

	public Transform target;

	public float distance = 6.0f;

	public float height = 2.5f;

	void Start () {
		if (PlayerPrefs.HasKey("cameraFar")) {
			GetComponent<Camera>().farClipPlane = PlayerPrefs.GetFloat("cameraFar");
		}
	}

	void LateUpdate () {
		transform.position = target.position - target.forward * distance + Vector3.up * height;
		transform.rotation = target.rotation;
	}
}
