/*
 * Sets this camera's background to an entry of a colour array, picked by the plinthColour value on
 * the linked object's Controller component.
 */
using System;
using UnityEngine;

[Serializable]
public class CamColour : MonoBehaviour
{

	public GameObject controller;
	public Color[] colour;
	public CamColour() { }
	public virtual void Awake () { }
	public virtual void Start () { }
	public virtual void Update () { if (Input.GetMouseButtonDown(0)) { } }
	public virtual void OnTriggerEnter2D (UnityEngine.Collider2D other) { }
	public virtual void OnCollisionEnter2D (UnityEngine.Collision2D coll) { }
	/// <summary>
	/// plinthColour is used directly as the array index, so it must fall within colour's bounds;
	/// for example, plinthColour 2 selects colour[2].
	/// </summary>
	public virtual void ChangeColour () { ((UnityEngine.Camera)this.GetComponent(typeof(UnityEngine.Camera))).backgroundColor = this.colour[((Controller)this.controller.GetComponent(typeof(Controller))).plinthColour]; }
	public virtual void Main () { }
}
