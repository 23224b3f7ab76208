using UnityEngine;

public class Acceleration : MonoBehaviour {

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Tilt is added every frame, so rotation keeps growing: an acceleration x of 0.5 adds 5
        // degrees per frame.
        transform.eulerAngles = new Vector3(transform.eulerAngles.x + Input.acceleration.x * 10, transform.eulerAngles.y, transform.eulerAngles.z);
	}
}
