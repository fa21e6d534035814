// Stand-in for DOTween (DG.Tweening): tweens and sequences that the host advances once a frame; every ease runs linear.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate T DOGetter<T>();
	public delegate void DOSetter<T>(T v);
	public enum Ease { Linear, InCirc, InOutBounce }
	public enum RotateMode { FastBeyond360 }

	public class Tween
	{
		internal object target;
		internal float duration, elapsed;
		internal Ease ease;
		internal TweenCallback onComplete;
		internal Action start;
		internal Action<float> apply;
		bool started;

		internal virtual bool Dead { get { return target is UnityEngine.Object o && !o; } }

		// the time left over once done, or -1 while running; start values are read on the first step
		internal virtual float Step(float dt)
		{
			if (!started) { started = true; start?.Invoke(); }
			elapsed += dt;
			apply?.Invoke(duration > 0 ? Math.Min(elapsed / duration, 1) : 1);
			return elapsed >= duration - 1e-5f ? Math.Max(elapsed - duration, 0) : -1;
		}
	}

	public class Sequence : Tween
	{
		readonly List<Tween> items = new List<Tween>();
		int index;

		internal override bool Dead { get { return base.Dead || index < items.Count && items[index].Dead; } }

		internal override float Step(float dt)
		{
			for (; index < items.Count; index++)
			{
				Tween t = items[index];
				if ((dt = t.Step(dt)) < 0) return -1;
				t.onComplete?.Invoke();
			}
			return dt;
		}

		public Sequence Append(Tween t) { DOTween.running.Remove(t); items.Add(t); return this; }
		public Sequence AppendInterval(float interval) { items.Add(new Tween { duration = interval }); return this; }
		public Sequence AppendCallback(TweenCallback callback) { items.Add(new Tween { start = () => callback() }); return this; }
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease e) where T : Tween { t.ease = e; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
		public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
	}

	public static class DOTween
	{
		internal static readonly List<Tween> running = new List<Tween>();

		static DOTween() { Host.Tweens += Update; }

		internal static T Play<T>(T t) where T : Tween { t.duration = Math.Max(t.duration, 0); running.Add(t); return t; }

		public static Sequence Sequence() { return Play(new Sequence()); }

		public static Tween To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
		{
			Color from = default;
			return Play(new Tween { duration = duration, start = () => from = getter(), apply = k => setter(Color.Lerp(from, endValue, k)) });
		}

		/// <summary>
		/// complete is ignored here: tweens are dropped without reaching their end values or
		/// running OnComplete, whereas DOTween, when complete is true, completes them first.
		/// </summary>
		public static void Kill(object target, bool complete = false)
		{
			running.RemoveAll(t => t.target != null && t.target.Equals(target));
		}

		// callbacks may start or kill tweens meanwhile
		static void Update()
		{
			foreach (Tween t in running.ToArray())
			{
				if (!running.Contains(t)) continue;
				try
				{
					if (t.Dead) { running.Remove(t); continue; }
					if (t.Step(Time.deltaTime) < 0) continue;
					running.Remove(t);
					t.onComplete?.Invoke();
				}
				catch (Exception e)
				{
					running.Remove(t);
					Host.Errors.Add(e);
					Console.Error.WriteLine("error: tween: " + e);
				}
			}
		}
	}

	public static class ShortcutExtensions
	{
		static Tween Make(Transform target, float duration, Action start, Action<float> apply)
		{
			return DOTween.Play(new Tween { target = target, duration = duration, start = start, apply = apply });
		}

		/// <summary>
		/// snapping is ignored here; in DOTween, snapping true rounds the tweened values to whole
		/// numbers.
		/// </summary>
		public static Tween DOMove(this Transform t, Vector3 to, float duration, bool snapping = false)
		{
			Vector3 from = default;
			return Make(t, duration, () => from = t.position, k => t.position = Vector3.Lerp(from, to, k));
		}

		public static Tween DOMoveY(this Transform t, float y, float duration, bool snapping = false)
		{
			float from = 0;
			return Make(t, duration, () => from = t.position.y, k => { Vector3 p = t.position; p.y = from + (y - from) * k; t.position = p; });
		}

		public static Tween DOLocalMoveY(this Transform t, float y, float duration, bool snapping = false)
		{
			float from = 0;
			return Make(t, duration, () => from = t.localPosition.y, k => { Vector3 p = t.localPosition; p.y = from + (y - from) * k; t.localPosition = p; });
		}

		public static Tween DORotate(this Transform t, Vector3 endEuler, float duration, RotateMode mode = RotateMode.FastBeyond360)
		{
			Vector3 from = default;
			return Make(t, duration, () => from = t.localRotation.eulerAngles, k => t.localRotation = new Quaternion { eulerAngles = Vector3.Lerp(from, endEuler, k) });
		}
	}
}
