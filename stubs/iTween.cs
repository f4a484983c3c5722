// A small working replacement for the iTween tween library (no registry serves it), written from
// what the game's scripts call: MoveTo and RotateTo by "x", "y", "z" or "position", over "time"
// seconds with an "easetype", advanced once a frame by the engine stand-in's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTween
{
	public enum EaseType { linear, easeInSine, easeOutSine, easeInOutSine }

	internal class Tween
	{
		public Transform target;
		public bool rotate;
		public float[] from, to;
		public double start;
		public float time;
		public EaseType ease;
	}

	internal static readonly List<Tween> tweens = new List<Tween>();
	static readonly string[] axes = { "x", "y", "z" };

	/// <summary>A table from alternating names and values.</summary>
	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) => Add(target.transform, args, false);

	/// <summary>Turns the object's euler angles, in degrees.</summary>
	public static void RotateTo(GameObject target, Hashtable args) => Add(target.transform, args, true);

	/// <summary>A new tween replaces the target's running tweens of the same kind on the same axes.</summary>
	static void Add(Transform target, Hashtable args, bool rotate)
	{
		var to = args["position"] is Vector3 p ? new[] { p.x, p.y, p.z } : new[] { float.NaN, float.NaN, float.NaN };
		for (int i = 0; i < 3; i++)
			if (args.ContainsKey(axes[i]))
				to[i] = Convert.ToSingle(args[axes[i]]);
		tweens.RemoveAll(t => t.target == target && t.rotate == rotate && Enumerable.Range(0, 3).Any(i => !float.IsNaN(t.to[i]) && !float.IsNaN(to[i])));
		tweens.Add(new Tween { target = target, rotate = rotate, from = Read(target, rotate), to = to, start = Time.now, time = Convert.ToSingle(args["time"]), ease = (EaseType)args["easetype"] });
	}

	static float[] Read(Transform target, bool rotate)
	{
		var v = rotate ? target.eulerAngles : target.position;
		return new[] { v.x, v.y, v.z };
	}

	internal static void Step()
	{
		foreach (var tween in tweens.ToList())
		{
			if (tween.target.gameObject.destroyed)
			{
				tweens.Remove(tween);
				continue;
			}
			var done = tween.time <= 0 ? 1 : Math.Min(1, (Time.now - tween.start + 1e-9) / tween.time);
			var eased = Ease(tween.ease, done);
			var v = Read(tween.target, tween.rotate);
			for (int i = 0; i < 3; i++)
				if (!float.IsNaN(tween.to[i]))
					v[i] = (float)(tween.from[i] + (tween.to[i] - tween.from[i]) * eased);
			if (tween.rotate)
				tween.target.eulerAngles = new Vector3(v[0], v[1], v[2]);
			else
				tween.target.position = new Vector3(v[0], v[1], v[2]);
			if (done >= 1)
				tweens.Remove(tween);
		}
	}

	static double Ease(EaseType ease, double t)
	{
		switch (ease)
		{
			case EaseType.easeInSine: return 1 - Math.Cos(t * Math.PI / 2);
			case EaseType.easeOutSine: return Math.Sin(t * Math.PI / 2);
			case EaseType.easeInOutSine: return (1 - Math.Cos(t * Math.PI)) / 2;
			default: return t;
		}
	}
}
