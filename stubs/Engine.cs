// The engine stand-in's own part, not a Unity API: the scene's objects, the registered levels and
// the frame loop that calls the scripts' messages, runs their coroutines, sends trigger messages
// and advances the iTween replacement. The example and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;

		/// <summary>Scene builders by level index, for Application.LoadLevel.</summary>
		public static readonly Dictionary<int, Action> Levels = new Dictionary<int, Action>();

		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static int frame;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public int frame;
			public double resumeAt;
		}

		public static IEnumerable<GameObject> Objects => objects;

		/// <summary>Runs the frames that make up the given seconds of game time at time scale 1.</summary>
		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
				Frame();
		}

		/// <summary>One frame: Awake, Start, trigger messages, Update, tweens, coroutines, LateUpdate.</summary>
		public static void Frame()
		{
			frame++;
			Time.now += Time.deltaTime;
			foreach (var behaviour in Behaviours().Where(b => !b.awake))
			{
				behaviour.awake = true;
				Send(behaviour, "Awake");
			}
			foreach (var behaviour in Behaviours().Where(b => !b.started))
			{
				behaviour.started = true;
				Send(behaviour, "Start");
			}
			Triggers();
			foreach (var behaviour in Behaviours())
				Send(behaviour, "Update");
			iTween.Step();
			foreach (var routine in routines.ToList())
				if (routine.frame < frame && Time.now >= routine.resumeAt - 1e-9)
					Resume(routine);
			foreach (var behaviour in Behaviours())
				Send(behaviour, "LateUpdate");
			Input.heldLastFrame = Input.held;
		}

		internal static void Clear()
		{
			foreach (var gameObject in objects)
				gameObject.destroyed = true;
			objects.Clear();
			routines.Clear();
			touching.Clear();
			iTween.tweens.Clear();
		}

		/// <summary>Runs the routine at once up to its first yield.</summary>
		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			var routine = new Routine { owner = owner, body = body };
			routines.Add(routine);
			Resume(routine);
		}

		static void Resume(Routine routine)
		{
			if (routine.owner.gameObject.destroyed || !routine.body.MoveNext())
			{
				routines.Remove(routine);
				return;
			}
			routine.frame = frame;
			routine.resumeAt = Time.now + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
		}

		static List<MonoBehaviour> Behaviours() =>
			objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

		/// <summary>Calls the named message, if the behaviour's class has it, while its object is active.</summary>
		static void Send(MonoBehaviour behaviour, string name, params object[] args)
		{
			if (!behaviour.gameObject.activeInHierarchy)
				return;
			var key = (behaviour.GetType(), name);
			if (!messages.TryGetValue(key, out var method))
				messages[key] = method = behaviour.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
			method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		/// <summary>OnTriggerEnter when two active colliders' boxes start to overlap, OnTriggerExit when they stop.</summary>
		static void Triggers()
		{
			var colliders = objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent(typeof(Collider)) as Collider).Where(c => c != null).ToList();
			var overlapping = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
					if (Overlap(colliders[i], colliders[j]))
						overlapping.Add((colliders[i], colliders[j]));
			foreach (var pair in overlapping.Where(p => !touching.Contains(p)))
				Touch(pair, "OnTriggerEnter");
			foreach (var pair in touching.Where(p => !overlapping.Contains(p)))
				Touch(pair, "OnTriggerExit");
			touching = overlapping;
		}

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 gap = a.transform.position - b.transform.position, reach = a.size + b.size;
			return Math.Abs(gap.x) * 2 < reach.x && Math.Abs(gap.y) * 2 < reach.y && Math.Abs(gap.z) * 2 < reach.z;
		}

		static void Touch((Collider, Collider) pair, string message)
		{
			var (a, b) = pair;
			foreach (var behaviour in a.gameObject.components.OfType<MonoBehaviour>().ToList())
				Send(behaviour, message, b);
			foreach (var behaviour in b.gameObject.components.OfType<MonoBehaviour>().ToList())
				Send(behaviour, message, a);
		}
	}
}
