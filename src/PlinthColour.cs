/*
 * Colours a plinth once in Start, using the Controller's plinthColour value as an index into each
 * of the four colour arrays.
 */
using UnityEngine;

[System.Serializable]
public class PlinthColour : MonoBehaviour {

	public Color[] Colours;
	public Color[] ColourArray1;
	public Color[] ColourArray2;
	public Color[] ColourArray3;
	public virtual void Awake () {
	}
	public virtual void Start () {
		SetColour();
	}
	public virtual void Update () {
		if ( Input.GetMouseButtonDown( 0 ) ) {
	 }
	}
	public virtual void OnTriggerEnter2D ( Collider2D other  ) {
	}
	public virtual void OnCollisionEnter2D ( Collision2D coll  ) {
	}
	public virtual void SetColour (  ) {
		// Finds the object named Controller on each call; col must be a valid index into all four
		// arrays.
		var col = ((Controller)UnityEngine.GameObject.Find( "Controller" ).GetComponent( typeof(Controller) )).plinthColour;
		var renderer = (Renderer)this.GetComponent( typeof(Renderer) );
		renderer.material.SetColor( "_Color" , Colours[col]  );
		// Material slot 1 takes a top, middle and bottom gradient, so the renderer needs at least
		// two materials.
		renderer.materials[1].SetColor( "_ColorTop" , ColourArray1[col]  );
		renderer.materials[1].SetColor( "_ColorMid" , ColourArray2[col]  );
		renderer.materials[1].SetColor( "_ColorBot" , ColourArray3[col]  );
	}
}
