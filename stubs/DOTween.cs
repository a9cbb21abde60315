// Stand-in for the DOTween tween library (DG.Tweening), written from what the game's scripts call.
// A tween runs linearly on engine time from the value it finds when it starts; the engine stand-in's
// frame drives every running tween, across scene loads.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public class Tween
	{
		internal float duration, elapsed;
		internal Action begin;
		internal Action<float> apply;
		bool begun;

		// Runs the tween for dt more seconds; returns the time left over once it is done, else -1.
		internal virtual float Advance(float dt)
		{
			if (!begun)
			{
				begun = true;
				if (begin != null)
					begin();
			}
			elapsed += dt;
			if (apply != null)
				apply(duration <= 0 ? 1 : Math.Min(1, elapsed / duration));
			return elapsed >= duration ? elapsed - duration : -1;
		}
	}

	// Runs its steps in order and starts by itself.
	public class Sequence : Tween
	{
		List<Tween> steps = new List<Tween>();

		public Sequence Append(Tween t)
		{
			DOTween.running.Remove(t);
			steps.Add(t);
			return this;
		}

		public Sequence AppendInterval(float interval) { return Append(new Tween { duration = interval }); }

		public Sequence AppendCallback(Action callback) { return Append(new Tween { begin = callback }); }

		public Sequence Play() { return this; }

		internal override float Advance(float dt)
		{
			while (steps.Count > 0)
			{
				dt = steps[0].Advance(dt);
				if (dt < 0)
					return -1;
				steps.RemoveAt(0);
			}
			return dt;
		}
	}

	public static class DOTween
	{
		internal static List<Tween> running = new List<Tween>();

		static DOTween() { Engine.update += Update; }

		static void Update()
		{
			foreach (Tween t in running.ToArray())
				if (t.Advance(Time.deltaTime) >= 0)
					running.Remove(t);
		}

		internal static T Run<T>(T t) where T : Tween
		{
			running.Add(t);
			return t;
		}

		public static Sequence Sequence() { return Run(new Sequence()); }

		public static Tween To(Func<float> getter, Action<float> setter, float endValue, float duration)
		{
			float from = 0;
			return Run(new Tween { duration = duration, begin = () => from = getter(), apply = f => setter(from + (endValue - from) * f) });
		}
	}

	public static class ShortcutExtensions
	{
		public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 from = new Vector3();
			return DOTween.Run(new Tween { duration = duration, begin = () => from = target.position, apply = f => target.position = from + (endValue - from) * f });
		}
	}
}
