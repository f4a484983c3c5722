/*
 * Holds per-platform flags and lets a non-start platform slide up into its place.
 */
using UnityEngine;

[System.Serializable]
public class Platform : MonoBehaviour {

	public float distance = 0.0f;
	public bool safe = true;
	public bool startPlatform = false;
	public bool hasGem;
	public virtual void Awake () {
	}
	public virtual void Start () {
	}
	public virtual void Update () {
		if ( Input.GetMouseButtonDown( 0 ) ) {
	   }
	}
	public virtual void OnTriggerEnter2D ( Collider2D other  ) {
	}
	public virtual void OnCollisionEnter2D ( Collision2D coll  ) {
	}
	public virtual void MoveIn (  ) {
		if (!startPlatform) {
			// Drops the platform by distance, then tweens it back up over 0.5 s; with distance 2
			// at y 0, it moves from -2 back to 0.
			Vector3 position = transform.position;
			position.y = transform.position.y - distance;
			transform.position = position;
			iTween.MoveTo( gameObject , iTween.Hash( "y" , transform.position.y + distance , "time" , 0.5f , "easetype" , iTween.EaseType.easeInSine )  );
		}
	}
}
