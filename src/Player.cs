/*
 * Tracks the platform the player is touching through 3D trigger callbacks, flags death, and passes
 * collectibles to the Controller for a power-up.
 */
using UnityEngine;

[System.Serializable]
public class Player : MonoBehaviour {

	public bool onPlatform = false;
	public GameObject platformObject = null;
	public GameObject currentlyOn = null;
	public bool isDeath = false;
	public GameObject controller = null;
	public virtual void Awake () {
	}
	public virtual void Start () {
	}
	public virtual void Update () {
		if ( Input.GetMouseButtonDown( 0 ) ) {
	 }
	}
	public virtual void OnTriggerEnter ( Collider other  ) {
		if ( other.tag == "Platform" ) {
			onPlatform = true;
			currentlyOn = other.gameObject;
		}
		if ( other.tag == "Death" )
			isDeath = true;
		if ( other.tag == "Collectible" ) {
			((Controller)controller.GetComponent( typeof(Controller) )).PowerUp();
			// Needs controller set to an object that carries a Controller; the collectible is
			// removed after PowerUp runs.
			UnityEngine.Object.Destroy(other.gameObject);
		}
	}
	public virtual void OnTriggerExit ( Collider other  ) {
		if ( other.tag == "Platform" ) {
			onPlatform = false;
			// Stores the platform just left and marks it unsafe, so a platform stays unsafe once
			// the player has stepped off it.
			platformObject = other.gameObject;
			((Platform)other.gameObject.GetComponent( typeof(Platform) )).safe = false;
		}
	}
	public virtual void OnCollisionEnter2D ( Collision2D coll  ) {
	}
}
