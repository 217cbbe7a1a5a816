// Small working replacement of the tweening library (Holoville.HOTween): only the members that the
// game's scripts call. Tweens run each frame in a behaviour on a kept object, through the engine
// stand-in's loop, and set the named property of their target along the ease curve.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween.Core
{
	public static class TweenDelegate
	{
		public delegate void TweenCallback();
	}
}

namespace Holoville.HOTween
{
	public enum EaseType
	{
		Linear,
		EaseInCubic,
		EaseInBack,
		EaseOutQuad,
		EaseInOutQuad,
		EaseInElastic,
		EaseInOutElastic,
		EaseInOutBounce
	}

	public enum LoopType
	{
		Restart,
		Yoyo
	}

	public class TweenParms
	{
		internal readonly List<(string name, object value, bool relative)> props = new List<(string, object, bool)>();
		internal EaseType ease = EaseType.EaseOutQuad;
		internal float delay;
		internal int loops = 1;
		internal LoopType loopType;
		internal TweenDelegate.TweenCallback onComplete;

		public TweenParms Prop(string name, object value) => Prop(name, value, false);

		public TweenParms Prop(string name, object value, bool relative)
		{
			props.Add((name, value, relative));
			return this;
		}

		public TweenParms Ease(EaseType ease)
		{
			this.ease = ease;
			return this;
		}

		public TweenParms Delay(float seconds)
		{
			delay = seconds;
			return this;
		}

		public TweenParms Loops(int count, LoopType type)
		{
			loops = count;
			loopType = type;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallback callback)
		{
			onComplete = callback;
			return this;
		}
	}

	public class Tweener
	{
		internal UnityEngine.Object target;
		internal float duration;
		internal TweenParms parms;
		internal float elapsed;
		internal object[] from;
		internal object[] to;

		/// <summary>Moves the tween on by the frame's time; false once it has ended.</summary>
		internal bool Advance(float dt)
		{
			if (target == null)
			{
				return false;
			}
			elapsed += dt;
			float t = elapsed - parms.delay;
			if (t < 0)
			{
				return true;
			}
			if (from == null)
			{
				from = parms.props.Select(p => Get(p.name)).ToArray();
				to = parms.props.Select((p, i) => p.relative ? Add(from[i], p.value) : Convert(from[i], p.value)).ToArray();
			}
			float total = duration * parms.loops;
			bool done = t >= total;
			float k;
			if (done)
			{
				k = parms.loopType == LoopType.Yoyo && parms.loops % 2 == 0 ? 0 : 1;
			}
			else
			{
				int loop = (int)(t / duration);
				k = (t - loop * duration) / duration;
				if (parms.loopType == LoopType.Yoyo && loop % 2 == 1)
				{
					k = 1 - k;
				}
				k = Curve(parms.ease, k);
			}
			for (int i = 0; i < from.Length; i++)
			{
				Set(parms.props[i].name, Lerp(from[i], to[i], k));
			}
			if (done)
			{
				parms.onComplete?.Invoke();
			}
			return !done;
		}

		object Get(string name)
		{
			if (name == "rotation" && target is Transform transform)
			{
				return transform.rotation.eulerAngles;
			}
			MemberInfo member = target.GetType().GetMember(name).First();
			return member is PropertyInfo p ? p.GetValue(target) : ((FieldInfo)member).GetValue(target);
		}

		void Set(string name, object value)
		{
			if (name == "rotation" && target is Transform transform)
			{
				transform.rotation = Quaternion.Euler((Vector3)value);
				return;
			}
			MemberInfo member = target.GetType().GetMember(name).First();
			if (member is PropertyInfo p)
			{
				p.SetValue(target, value);
			}
			else
			{
				((FieldInfo)member).SetValue(target, value);
			}
		}

		static object Convert(object like, object value) => like is float ? System.Convert.ToSingle(value) : value;

		static object Add(object a, object b) => a switch
		{
			Vector3 v => v + (Vector3)b,
			Color c => new Color(c.r + ((Color)b).r, c.g + ((Color)b).g, c.b + ((Color)b).b, c.a + ((Color)b).a),
			_ => System.Convert.ToSingle(a) + System.Convert.ToSingle(b)
		};

		static object Lerp(object a, object b, float k) => a switch
		{
			Vector3 v => v + ((Vector3)b - v) * k,
			Color c => new Color(c.r + (((Color)b).r - c.r) * k, c.g + (((Color)b).g - c.g) * k, c.b + (((Color)b).b - c.b) * k, c.a + (((Color)b).a - c.a) * k),
			_ => (float)a + ((float)b - (float)a) * k
		};

		/// <summary>The standard ease curves, from 0 at k 0 to 1 at k 1.</summary>
		static float Curve(EaseType ease, float k)
		{
			const double elastic = 2 * Math.PI / 0.3;
			switch (ease)
			{
			case EaseType.EaseInCubic:
				return k * k * k;
			case EaseType.EaseInBack:
				return k * k * (2.70158f * k - 1.70158f);
			case EaseType.EaseOutQuad:
				return k * (2 - k);
			case EaseType.EaseInOutQuad:
				return k < 0.5f ? 2 * k * k : -1 + (4 - 2 * k) * k;
			case EaseType.EaseInElastic:
				return k <= 0 || k >= 1 ? k : (float)(-Math.Pow(2, 10 * (k - 1)) * Math.Sin((k - 1.075) * elastic));
			case EaseType.EaseInOutElastic:
				if (k <= 0 || k >= 1)
				{
					return k;
				}
				double s = 2 * k - 1;
				double wave = Math.Sin((s - 0.1125) * 2 * Math.PI / 0.45);
				return (float)(s < 0 ? -0.5 * Math.Pow(2, 10 * s) * wave : 0.5 * Math.Pow(2, -10 * s) * wave + 1);
			case EaseType.EaseInOutBounce:
				return k < 0.5f ? (1 - BounceOut(1 - 2 * k)) / 2 : (1 + BounceOut(2 * k - 1)) / 2;
			default:
				return k;
			}
		}

		static float BounceOut(float k)
		{
			if (k < 1 / 2.75f)
			{
				return 7.5625f * k * k;
			}
			if (k < 2 / 2.75f)
			{
				k -= 1.5f / 2.75f;
				return 7.5625f * k * k + 0.75f;
			}
			if (k < 2.5f / 2.75f)
			{
				k -= 2.25f / 2.75f;
				return 7.5625f * k * k + 0.9375f;
			}
			k -= 2.625f / 2.75f;
			return 7.5625f * k * k + 0.984375f;
		}
	}

	/// <summary>The behaviour, on a kept object, that moves every tween each frame.</summary>
	public class TweenRunner : MonoBehaviour
	{
		internal readonly List<Tweener> tweens = new List<Tweener>();

		void Update()
		{
			foreach (Tweener tween in tweens.ToList())
			{
				if (!tween.Advance(Time.deltaTime))
				{
					tweens.Remove(tween);
				}
			}
		}
	}

	public static class HOTween
	{
		static TweenRunner runner;

		/// <summary>
		/// All three arguments are ignored here: the runner object is always kept across scene
		/// loads and never renamed. In HOTween, permanentInstance false lets the instance go with
		/// the scene, and renameInstanceToCountTweens renames it to show the tween count.
		/// </summary>
		public static void Init(bool permanentInstance, bool renameInstanceToCountTweens, bool allowInitFromAwake)
		{
			if (runner == null)
			{
				GameObject holder = new GameObject("HOTween");
				UnityEngine.Object.DontDestroyOnLoad(holder);
				runner = holder.AddComponent<TweenRunner>();
			}
		}

		public static Tweener To(object target, float duration, TweenParms parms)
		{
			Init(true, true, true);
			// The target must be a UnityEngine.Object here, or the cast throws; HOTween itself
			// accepts any object whose public fields or properties are tweened.
			Tweener tween = new Tweener { target = (UnityEngine.Object)target, duration = duration, parms = parms };
			runner.tweens.Add(tween);
			return tween;
		}

		public static Tweener To(object target, float duration, string property, object value, bool relative) => To(target, duration, new TweenParms().Prop(property, value, relative));
	}
}
