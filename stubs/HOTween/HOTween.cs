// Stand-in for HOTween (Holoville.HOTween): a transform moved along a path of points at even speed, yoyo, advanced once a frame by the host.
using System.Collections.Generic;
using Holoville.HOTween.Path;
using UnityEngine;

namespace Holoville.HOTween
{
	public enum EaseType { Linear }
	public enum LoopType { Yoyo }

	public class TweenParms
	{
		internal PlugVector3Path path;
		internal int loops = 1;
		public TweenParms Prop(string property, PlugVector3Path path) { this.path = path; return this; }
		public TweenParms Ease(EaseType ease) { return this; }
		public TweenParms Loops(int loops, LoopType type) { this.loops = loops; return this; }
	}

	public class Tweener
	{
		internal Transform target;
		internal float duration, elapsed;
		internal int loops;
		internal Vector3[] points;
		internal float[] lengths;
		internal bool paused, done;

		public void Pause() { paused = true; }
		public void RestartIncremental() { elapsed = 0; paused = done = false; Apply(); }

		internal void Step(float dt)
		{
			elapsed += dt;
			if (loops >= 0 && elapsed >= loops * duration) { elapsed = loops * duration; done = true; }
			Apply();
		}

		// yoyo: even rounds go forward, odd ones back
		void Apply()
		{
			float c = duration > 0 ? elapsed / duration : 0;
			int n = (int)c;
			float k = c - n;
			if (done && k == 0 && n > 0) { n--; k = 1; }
			if (n % 2 == 1) k = 1 - k;
			if (points.Length == 1) { target.position = points[0]; return; }
			float s = k * lengths[lengths.Length - 1];
			int i = 1;
			while (i < points.Length - 1 && lengths[i] < s) i++;
			float seg = lengths[i] - lengths[i - 1];
			// Points are joined by straight segments, where HOTween's path plug-in curves through
			// them by default.
			target.position = Vector3.Lerp(points[i - 1], points[i], seg > 0 ? (s - lengths[i - 1]) / seg : 1);
		}
	}

	public static class HOTween
	{
		static readonly List<Tweener> running = new List<Tweener>();

		static HOTween() { Host.Tweens += Update; }

		// as HOTween does, the path starts from where the target is when that is not its first point
		public static Tweener To(Transform target, float duration, TweenParms parms)
		{
			var points = new List<Vector3>(parms.path.points);
			if (points.Count == 0 || Vector3.Distance(points[0], target.position) > 1e-4f) points.Insert(0, target.position);
			var lengths = new float[points.Count];
			for (int i = 1; i < points.Count; i++) lengths[i] = lengths[i - 1] + Vector3.Distance(points[i - 1], points[i]);
			var t = new Tweener { target = target, duration = duration, loops = parms.loops, points = points.ToArray(), lengths = lengths };
			running.Add(t);
			return t;
		}

		static void Update()
		{
			running.RemoveAll(t => !t.target);
			foreach (Tweener t in running) if (!t.paused && !t.done) t.Step(Time.deltaTime);
		}
	}
}

namespace Holoville.HOTween.Path
{
	public class HOPath : MonoBehaviour
	{
		public Vector3[] Points;
		public PlugVector3Path MakePlugVector3Path() { return new PlugVector3Path { points = Points }; }
	}

	public class PlugVector3Path
	{
		internal Vector3[] points;
		public PlugVector3Path Is2D(bool is2D) { return this; }
	}
}
