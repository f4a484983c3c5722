/*
 * Destroys its own GameObject after waitTime seconds, using a coroutine that Start launches once.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class KillMe : MonoBehaviour {

	public float waitTime;
	public virtual void Start () {
		StartCoroutine( TimeToDie() );
	}
	public virtual void Update () {
	}
	public virtual IEnumerator TimeToDie () {
		yield return new WaitForSeconds( waitTime );
		UnityEngine.Object.Destroy(gameObject);
	}
}
