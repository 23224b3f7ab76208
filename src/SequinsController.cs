/*
 * Turns sequin objects under a dragging finger so each shows one of two faces, and calls
 * RewardedVideoController's AddCurrency once per time seconds of dragging. OnPointerDown records
 * touches as Finger entries holding the event data and the touch's world position on main. OnDrag
 * finds the entry for its event, projects the touch onto main and takes the stroke direction from
 * the change in y. It then sphere-casts from the camera and gives each hit a rotation in which
 * only z varies, and CheckActiveSides shows the face that matches the sign of z.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SequinsController : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler {

	public static SequinsController I;
	public List<PointerEventData> dataList = new List<PointerEventData>();

	/// <summary>
	/// Touches being tracked, at most maxFingers; OnDrag and OnPointerUp find an entry by comparing
	/// its PointerEventData reference with the event's.
	/// </summary>
	public List<Finger> fingers = new List<Finger> ();

	public RectTransform main;
	public Camera cam;
	public List<GameObject> objs;
	public List<Vector3> lastPos;
	public float check;
	public Text text;
	public Vector3 mainPos = new Vector3();
	public int fingerCount;
	public float angleX;
	public float angleY;
	public float angleZ;
	/// <summary>
	/// Seconds of dragging per AddCurrency call; Start copies it into timer, and each payout resets
	/// timer to it.
	/// </summary>
	public float time = 0.5f;

	public List<GameObject> ignoreObjs;
	public GameObject test;

	Quaternion q = new Quaternion ();

	public bool drag = false;
	public bool up = false;

	private Finger currFinger;

	public GameObject sequinsParent;

	public bool canRotate = true;
	public bool canDown = true;

	/// <summary>
	/// When set, OnDrag makes one cast per event toward the touch, without interpolation, and
	/// ignores canRotate.
	/// </summary>
	public bool mini;

	void Awake (){
		I = this;
	}

	void Start () {
		timer = time;
	}

	public int maxFingers;
	/// <summary>
	/// Base sphere radius, used at 1.5, 1 and 0.5 times; z and z1 are offsets subtracted from a
	/// hit's z to build its look target.
	/// </summary>
	public float distance;
	public float z;
	public float z1;

	private float timer;
	private int timerFrame = -1;
	public virtual void OnDrag(PointerEventData data)
	{
		// The timer only advances while a drag event arrives, so currency accrues per stretch of
		// continuous dragging, one unit each time the timer runs out.
		// It counts once a frame, however many fingers drag in it.
		if (timerFrame != Time.frameCount) {
			timerFrame = Time.frameCount;
			if (timer > 0){
				timer -= Time.deltaTime;
			}else{
				if (RewardedVideoController.Instance != null)
					RewardedVideoController.Instance.AddCurrency (1, -1);
				timer = time;
			}
		}
		// A drag from a touch that is not tracked (past maxFingers) turns nothing.
		currFinger = null;
		foreach (var finger in fingers) {
			if (finger.data == data) {
				currFinger = finger;
				break;
			}
		}
		if (currFinger == null) return;
		RectTransformUtility.ScreenPointToWorldPointInRectangle (main, currFinger.data.position, cam, out mainPos);
		// A zero change in y counts as down, which then acts only when canDown is set.
		if (mainPos.y - currFinger.lastPos.y > 0) {
			up = true;
		} else {
			up = false;
		}

		if(!mini)
       {
			if (canRotate) {
				// Longer moves are sampled at five points stepping from the touch back to lastPos,
				// so sequins skipped between events are reached; from lastPos y 0 to mainPos y 1
				// the points have y 0.8, 0.6, 0.4, 0.2 and 0, while the cast origin stays at the
				// current touch.
				if (Vector3.Distance (currFinger.lastPos, mainPos) > 0.3f) {
					point = mainPos;
					for (int j = 5; j > 0; j--) {
						point += (currFinger.lastPos - mainPos) / 5;
						origin = cam.ScreenToWorldPoint (currFinger.data.position);
						direction = point - cam.ScreenToWorldPoint (currFinger.data.position);
						if (up) {
							// Per sample, the 1.5x cast aims hits at the finger's height z1*10
							// back, the 1x cast z1*2 back, and the 0.5x cast at a point 10 pixels
							// above the screen's top edge.
							RaycastHit[] hits = Physics.SphereCastAll (origin, distance * 1.5f, direction);
							foreach (RaycastHit hit in hits ) {
								pos = hit.transform.position;
								q = Quaternion.LookRotation (new Vector3 (pos.x, mainPos.y, pos.z - z1 * 10) - pos, Vector3.up);
								// The result is overwritten with x 0, y 1, w 0, which leaves a
								// non-normalized quaternion in which only z varies; that z is what
								// CheckActiveSides reads.
								q.x = 0;
								q.y = 1;
								q.w = 0;
								// Upward strokes turn a hit only if its z does not exceed the
								// target, so they only raise z; the down branch uses >= and only
								// lowers it.
								if (hit.transform.rotation.z <= q.z) {
									hit.transform.rotation = q;
								}
								CheckActiveSides (hit.transform);
							}	
							hits = Physics.SphereCastAll (origin, distance , direction);
							foreach (RaycastHit hit in hits ) {
								pos = hit.transform.position;
								q = Quaternion.LookRotation (new Vector3 (pos.x, mainPos.y, pos.z - z1 * 2) - pos, Vector3.up);
								q.x = 0;
								q.y = 1;
								q.w = 0;
								if (hit.transform.rotation.z <= q.z) {
									hit.transform.rotation = q;
								}
								CheckActiveSides (hit.transform);
							}
							hits = Physics.SphereCastAll (origin, distance /2, direction);
							foreach (RaycastHit hit in hits ) {
								pos = hit.transform.position;
								RectTransformUtility.ScreenPointToWorldPointInRectangle (main, new Vector2( cam.pixelWidth / 2, cam.pixelHeight + 10), cam, out buf);
								q = Quaternion.LookRotation (new Vector3 (pos.x, buf.y, pos.z - z) - pos, Vector3.up);
								q.x = 0;
								q.y = 1;
								q.w = 0;
								if (hit.transform.rotation.z <= q.z) {
									hit.transform.rotation = q;
								}
								CheckActiveSides (hit.transform);
							}							
						} else if (canDown) {
							RaycastHit[] hits = Physics.SphereCastAll (origin, distance * 1.5f, direction);
							foreach (RaycastHit hit in hits) {
								pos = hit.transform.position;
								q = Quaternion.LookRotation (new Vector3 (pos.x, mainPos.y, pos.z - z1 * 10) - pos, Vector3.up);
								q.x = 0;
								q.y = 1;
								q.w = 0;
								if (hit.transform.rotation.z >= q.z) {
									hit.transform.rotation = q;
								}
								CheckActiveSides (hit.transform);
							}
							hits = Physics.SphereCastAll (origin, distance , direction);
							foreach (RaycastHit hit in hits) {
								pos = hit.transform.position;
								q = Quaternion.LookRotation (new Vector3 (pos.x, mainPos.y, pos.z - z1 * 2) - pos, Vector3.up);
								q.x = 0;
								q.y = 1;
								q.w = 0;
								if (hit.transform.rotation.z >= q.z) {
									hit.transform.rotation = q;
								}
								CheckActiveSides (hit.transform);
							}
							hits = Physics.SphereCastAll (origin, distance /2, direction);
							foreach (RaycastHit hit in hits) {
								pos = hit.transform.position;
								RectTransformUtility.ScreenPointToWorldPointInRectangle (main, new Vector2( cam.pixelWidth / 2, - 10 ), cam, out buf);
								q = Quaternion.LookRotation (new Vector3 (pos.x, buf.y, pos.z - z) - pos, Vector3.up);
								q.x = 0;
								q.y = 1;
								q.w = 0;
								if (hit.transform.rotation.z >= q.z) {
									hit.transform.rotation = q;
								}
								CheckActiveSides (hit.transform);
							}
						}
					}
				} else {
					// Short moves cast once toward the touch; the 0.5x and 1x rings keep the
					// raise-only and lower-only rule with offsets z and z1, while the 1.5x ring
					// only tilts.
					origin = cam.ScreenToWorldPoint (currFinger.data.position);
					direction = mainPos - cam.ScreenToWorldPoint (currFinger.data.position);
					RaycastHit[] hits = Physics.SphereCastAll (origin, distance/2, direction);
					foreach (RaycastHit hit in hits) {
						pos = hit.transform.position;
						q = Quaternion.LookRotation (new Vector3 (pos.x, mainPos.y, pos.z - z) - pos, Vector3.up);
						q.x = 0;
						q.y = 1;
						q.w = 0;
						if (hit.transform.rotation.z <= q.z && up)
							hit.transform.rotation = q;
						if (hit.transform.rotation.z >= q.z && !up && canDown)
							hit.transform.rotation = q;
						CheckActiveSides (hit.transform);
					}
					hits = Physics.SphereCastAll (origin, distance , direction);
					foreach (RaycastHit hit in hits) {
						pos = hit.transform.position;
						q = Quaternion.LookRotation (new Vector3 (pos.x, mainPos.y, pos.z - z1) - pos, Vector3.up);
						q.x = 0;
						q.y = 1;
						q.w = 0;
						if (hit.transform.rotation.z <= q.z && up)
							hit.transform.rotation = q;
						if (hit.transform.rotation.z >= q.z && !up && canDown)
							hit.transform.rotation = q;
						CheckActiveSides (hit.transform);
					}
					hits = Physics.SphereCastAll (origin, distance * 1.5f, direction);
					foreach (RaycastHit hit in hits) {
						if (up) {
							// Only hits whose z lies more than 0.4 below (up) or above (down) this
							// controller's own rotation z are tilted, 5 degrees about local
							// forward in a sense set by their side of the touch's x, plus 3
							// degrees about local right; this ring skips CheckActiveSides.
							if (transform.rotation.z - 0.4f > hit.transform.rotation.z) {
								if (hit.transform.position.x < mainPos.x) {
									hit.transform.Rotate (-Vector3.forward, 5);
								}
								if (hit.transform.position.x > mainPos.x) {
									hit.transform.Rotate (Vector3.forward, 5);
								}
								hit.transform.Rotate (-Vector3.right, 3);
							}
						}
						if (!up) {
							if (transform.rotation.z + 0.4f < hit.transform.rotation.z && canDown) {
								if (hit.transform.position.x < mainPos.x) {
									hit.transform.Rotate (Vector3.forward, 5);
								}
								if (hit.transform.position.x > mainPos.x) {
									hit.transform.Rotate (-Vector3.forward, 5);
								}
								hit.transform.Rotate (Vector3.right, 3);
							}

						}
					}
				}
			}
		}else{
			// One cast with the base radius, aiming hits just past the top or bottom screen edge
			// under the same raise-only and lower-only rules.
			origin = cam.ScreenToWorldPoint (currFinger.data.position);
			direction = mainPos - cam.ScreenToWorldPoint (currFinger.data.position);
			if (up) {
				RaycastHit[] hits = Physics.SphereCastAll (origin, distance, direction);
				foreach (RaycastHit hit in hits ) {
					pos = hit.transform.position;
					RectTransformUtility.ScreenPointToWorldPointInRectangle (main, new Vector2( cam.pixelWidth / 2, cam.pixelHeight + 10), cam, out buf);
					q = Quaternion.LookRotation (new Vector3 (pos.x, buf.y, pos.z - z) - pos, Vector3.up);
					q.x = 0;
					q.y = 1;
					q.w = 0;
					if (hit.transform.rotation.z <= q.z) {
						hit.transform.rotation = q;
					}
					CheckActiveSides (hit.transform);
				}							
			} else if (canDown) {
				RaycastHit[] hits = Physics.SphereCastAll (origin, distance, direction);
				foreach (RaycastHit hit in hits) {
					pos = hit.transform.position;
					RectTransformUtility.ScreenPointToWorldPointInRectangle (main, new Vector2( cam.pixelWidth / 2, - 10 ), cam, out buf);
					q = Quaternion.LookRotation (new Vector3 (pos.x, buf.y, pos.z - z) - pos, Vector3.up);
					q.x = 0;
					q.y = 1;
					q.w = 0;
					if (hit.transform.rotation.z >= q.z) {
						hit.transform.rotation = q;
					}
					CheckActiveSides (hit.transform);
				}
			}
		}
		currFinger.lastPos = mainPos;

	}
	private Vector3 origin;
	private Vector3 direction;
	private Vector3 buf;
	private Vector3 point;
	private Vector3 pos;

	/// <summary>
	/// Each transform must carry a Sequin with at least two sides and two shadows, else the null
	/// component or the index throws; every collider the casts hit arrives here. A z of exactly 0
	/// shows the second side.
	/// </summary>
	void CheckActiveSides (Transform t){
		Sequin s = t.GetComponent<Sequin> ();
		if (t.rotation.z <= 0) {
			s.sides [0].SetActive (false);
			s.sides [1].SetActive (true);
			s.shadows [0].SetActive (false);
			s.shadows [1].SetActive (true);
		} else {
			s.sides [0].SetActive (true);
			s.sides [1].SetActive (false);
			s.shadows [0].SetActive (true);
			s.shadows [1].SetActive (false);
		}
	}
    
	public void OnPointerDown (PointerEventData eventData)
	{
		// Touches past maxFingers are never recorded, so their drags do nothing; the press point
		// becomes lastPos for the first drag.
		if (fingers.Count < maxFingers) {
			Vector3 pos = new Vector3 ();
			RectTransformUtility.ScreenPointToWorldPointInRectangle (main, eventData.position, cam, out pos);
			fingers.Add (new Finger (eventData, pos));
			drag = true;
		}
	}

	public void OnPointerUp (PointerEventData eventData)
	{
		foreach (var finger in fingers) {
			if (finger.data == eventData) {
				// The break right after Remove ends the loop before the changed list is enumerated
				// again, which would throw.
				fingers.Remove (finger);
				break;
			}
		}
		drag = false;
	}
	public void ClearFingers (){
		fingers.Clear ();
	}

	public void CheckActive (){
		for (int i = 0; i < objs.Count; i++) {
			CheckActiveSides (objs [i].transform);
		}
	}

	public void Randomize (){
		foreach (var item in objs) {
			// Adds a random amount in -0.1 to 0.1 to the raw y component without normalizing, so y
			// 1 becomes 0.9 to 1.1.
			item.transform.rotation = new Quaternion (item.transform.rotation.x, item.transform.rotation.y + Random.Range (-0.1f, 0.1f), item.transform.rotation.z, item.transform.rotation.w);
		}
	}

	public void RotateAllDown (){
		foreach (var item in objs) {
			// Targets a point 300 pixels below the screen's bottom edge; this overwrites the
			// shared mainPos, which OnDrag sets afresh before use.
			RectTransformUtility.ScreenPointToWorldPointInRectangle (main, new Vector2( cam.pixelWidth / 2, - 300 ), cam, out mainPos);
			Quaternion q = Quaternion.LookRotation (new Vector3 (item.transform.position.x, mainPos.y, item.transform.position.z - 0.2f) - item.transform.position, Vector3.up);
			q = new Quaternion (0, 1, q.z, 0);
			item.transform.rotation = q;
		}
		// CheckActive runs before Randomize, which changes only y, so the faces chosen here stay
		// correct.
		CheckActive ();
		Randomize ();
	}
}

public class Finger{
	public PointerEventData data;
	public Vector3 lastPos;
	public Finger(PointerEventData _data, Vector3 _lastPos){
		data = _data;
		lastPos = _lastPos;
	}
}
