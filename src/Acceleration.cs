using UnityEngine;

public class Acceleration : MonoBehaviour {

	// The angles are kept here: read back from the rotation, x folds at 90 degrees and y and z flip.
	Vector3 angles;

	void Start () {
		angles = transform.eulerAngles;
	}
	
	// Update is called once per frame
	void Update () {
        // Tilt is added every frame, so rotation keeps growing: an acceleration x of 0.5 adds 5
        // degrees per frame.
        angles.x += Input.acceleration.x * 10;
        transform.eulerAngles = angles;
	}
}
