// Stand-in for DOTween (DG.Tweening, Demigiant): tweens advanced by UnityEngine.EngineLoop's frame step.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	/// <summary>
	/// Only these five eases exist in this stub, while DOTween's Ease also has Linear, the Sine and
	/// Expo families and more; any ease without its own case here runs linearly.
	/// </summary>
	public enum Ease
	{
		OutQuad,
		InCubic,
		InOutCirc,
		InOutBack,
		Flash
	}

	public delegate void TweenCallback();

	public abstract class Tween
	{
		private static readonly List<Tween> s_tweens = new List<Tween>();

		private readonly UnityEngine.Object m_target;
		private readonly float m_duration;
		private float m_elapsed;
		private bool m_started;
		internal float m_delay;
		internal Ease m_ease = Ease.OutQuad;	// DOTween's default ease
		internal TweenCallback m_onComplete;

		internal Tween(UnityEngine.Object target, float duration)
		{
			m_target = target;
			m_duration = duration;
			s_tweens.Add(this);
			// Removing first keeps exactly one subscription, also after EngineLoop.Reset cleared it.
			EngineLoop.Updating -= UpdateAll;
			EngineLoop.Updating += UpdateAll;
		}

		/// <summary>Reads the start value (when the delay is over).</summary>
		internal abstract void Begin();

		/// <summary>Sets the value at eased position k; k == 1 sets the end value exactly.</summary>
		internal abstract void Apply(float k);

		private static void UpdateAll()
		{
			float deltaTime = Time.deltaTime;
			foreach (Tween tween in s_tweens.ToArray())
			{
				// A tween killed during this frame's callbacks is skipped.
				if (!s_tweens.Contains(tween))
				{
					continue;
				}
				// A tween whose target was destroyed is killed without completing.
				if (tween.m_target == null)
				{
					s_tweens.Remove(tween);
				}
				else if (tween.Advance(deltaTime))
				{
					s_tweens.Remove(tween);
					if (tween.m_onComplete != null)
					{
						tween.m_onComplete();
					}
				}
			}
		}

		/// <summary>Kills the tweens of target without completing them; how many.</summary>
		internal static int Kill(UnityEngine.Object target)
		{
			return s_tweens.RemoveAll(t => t.m_target == target);
		}

		// True when the tween has reached its end.
		private bool Advance(float deltaTime)
		{
			m_elapsed += deltaTime;
			if (m_elapsed < m_delay)
			{
				return false;
			}

			if (!m_started)
			{
				m_started = true;
				Begin();
			}

			float t = m_duration > 0f ? (m_elapsed - m_delay) / m_duration : 1f;
			if (t >= 1f)
			{
				Apply(1f);
				return true;
			}

			Apply(Evaluate(m_ease, t));
			return false;
		}

		private static float Evaluate(Ease ease, float t)
		{
			switch (ease)
			{
				case Ease.OutQuad:
					return t * (2f - t);
				case Ease.InCubic:
					return t * t * t;
				case Ease.InOutCirc:
					if (t < 0.5f)
					{
						return (1f - (float)Math.Sqrt(1f - 4f * t * t)) / 2f;
					}
					float v = 2f * t - 2f;
					return ((float)Math.Sqrt(1f - v * v) + 1f) / 2f;
				case Ease.InOutBack:
					const float s = 1.70158f * 1.525f;
					float u = 2f * t;
					if (u < 1f)
					{
						return u * u * ((s + 1f) * u - s) / 2f;
					}
					u -= 2f;
					return (u * u * ((s + 1f) * u + s) + 2f) / 2f;
				case Ease.Flash:
					// Flash runs to the end and back once per flash; with the default overshoot
					// (1.70158, taken as one flash) that is a single straight run to the end value.
				default:
					return t;
			}
		}
	}

	public abstract class Tweener : Tween
	{
		internal Tweener(UnityEngine.Object target, float duration) : base(target, duration)
		{
		}
	}

	internal sealed class TweenerCore<T> : Tweener
	{
		private readonly Func<T> m_getter;
		private readonly Action<T> m_setter;
		private readonly Func<T, T, float, T> m_lerp;
		private readonly T m_end;
		private T m_start;

		internal TweenerCore(UnityEngine.Object target, Func<T> getter, Action<T> setter, Func<T, T, float, T> lerp, T endValue, float duration)
			: base(target, duration)
		{
			m_getter = getter;
			m_setter = setter;
			m_lerp = lerp;
			m_end = endValue;
		}

		internal override void Begin()
		{
			m_start = m_getter();
		}

		internal override void Apply(float k)
		{
			m_setter(k == 1f ? m_end : m_lerp(m_start, m_end, k));
		}

		internal static float Lerp(float a, float b, float k)
		{
			return a + (b - a) * k;
		}

		internal static Vector2 Lerp(Vector2 a, Vector2 b, float k)
		{
			return new Vector2(a.x + (b.x - a.x) * k, a.y + (b.y - a.y) * k);
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.m_ease = ease;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.m_onComplete = action;
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			t.m_delay = delay;
			return t;
		}
	}

	public static class ShortcutExtensions
	{
		/// <summary>
		/// There is no complete argument here, so a kill never jumps the tweens to their end values
		/// or runs OnComplete; DOTween's DOKill(complete: true) does both.
		/// </summary>
		public static int DOKill(this Component target)
		{
			return Tween.Kill(target);
		}

		/// <summary>Rotates the local euler angles the shortest way round each axis.</summary>
		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
		{
			// There is no RotateMode argument here, unlike DOTween's DOLocalRotate, so callers
			// cannot ask for a full-circle or additive turn.
			return new TweenerCore<Vector3>(target, () => target.localEulerAngles, v => target.localEulerAngles = v,
				(a, b, k) => new Vector3(a.x + Turn(b.x - a.x) * k, a.y + Turn(b.y - a.y) * k, a.z + Turn(b.z - a.z) * k),
				endValue, duration);
		}

		// An angle difference brought into (-180, 180].
		private static float Turn(float degrees)
		{
			degrees = ((degrees % 360f) + 360f) % 360f;
			return degrees > 180f ? degrees - 360f : degrees;
		}
	}

	public static class ShortcutExtensions46
	{
		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
		{
			return new TweenerCore<Vector2>(target, () => target.anchoredPosition,
				v => target.anchoredPosition = snapping ? new Vector2((float)Math.Round(v.x), (float)Math.Round(v.y)) : v,
				TweenerCore<Vector2>.Lerp, endValue, duration);
		}

		public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
		{
			// There is no snapping argument here, unlike DOTween's DOAnchorPosX and DOAnchorPosY,
			// so the x and y values are never rounded to whole units.
			return new TweenerCore<float>(target, () => target.anchoredPosition.x,
				x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), TweenerCore<float>.Lerp, endValue, duration);
		}

		public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
		{
			return new TweenerCore<float>(target, () => target.anchoredPosition.y,
				y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), TweenerCore<float>.Lerp, endValue, duration);
		}

		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return new TweenerCore<float>(target, () => target.alpha, a => target.alpha = a, TweenerCore<float>.Lerp, endValue, duration);
		}

		public static Tweener DOFade(this Image target, float endValue, float duration)
		{
			return new TweenerCore<float>(target, () => target.color.a, a =>
				{
					Color color = target.color;
					color.a = a;
					target.color = color;
				}, TweenerCore<float>.Lerp, endValue, duration);
		}

		public static Tweener DOPreferredSize(this LayoutElement target, Vector2 endValue, float duration)
		{
			return new TweenerCore<Vector2>(target, () => new Vector2(target.preferredWidth, target.preferredHeight), v =>
				{
					target.preferredWidth = v.x;
					target.preferredHeight = v.y;
				}, TweenerCore<Vector2>.Lerp, endValue, duration);
		}
	}
}
