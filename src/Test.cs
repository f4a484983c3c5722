/*
 * Moves the object right by 0.1 units on every frame while the left mouse button is held.
 */
using UnityEngine;

[System.Serializable]
public class Test : MonoBehaviour {

	public virtual void Awake () {
	}
	public virtual void Start () {
	}
	public virtual void Update () {
		if ( Input.GetMouseButton( 0 ) ) {
			Vector3 position = transform.position;
			// The step is per frame, not per second: at 60 fps this is 6 units a second.
			position.x = transform.position.x + 0.1f;
			transform.position = position;
		}
	}
	public virtual void OnTriggerEnter2D ( Collider2D other  ) {
	}
	public virtual void OnCollisionEnter2D ( Collision2D coll  ) {
	}
}
