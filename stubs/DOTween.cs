// Stand-in for DOTween (DG.Tweening), not the real thing: only the tweens that the game's scripts start.
// They run linearly in scaled time, advanced every frame by a hidden object kept across scene loads.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease { Linear }

	public class Tween
	{
		internal TweenCallback onComplete;
		internal Coroutine run;
	}

	public class Tweener : Tween { }

	public static class ShortcutExtensions
	{
		static MonoBehaviour runner;

		public static Tweener DOFade(this Image target, float endValue, float duration) =>
			Run(target, target.color.a, endValue, duration, a => target.color.a = a);

		public static Tweener DOFillAmount(this Image target, float endValue, float duration) =>
			Run(target, target.fillAmount, endValue, duration, f => target.fillAmount = f);

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}

		/// <summary>
		/// Linear is the only ease there is.
		/// </summary>
		public static T SetEase<T>(this T t, Ease ease) where T : Tween => t;

		public static YieldInstruction WaitForCompletion(this Tween t) => t.run;

		static Tweener Run(UnityEngine.Object target, float from, float to, float duration, Action<float> set)
		{
			if (runner == null)
			{
				var hidden = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(hidden);
				runner = hidden.AddComponent<MonoBehaviour>();
			}
			var t = new Tweener();
			t.run = runner.StartCoroutine(Play(t, target, from, to, duration, set));
			return t;
		}

		/// <summary>
		/// Starts on the next frame; a tween whose target is destroyed is killed.
		/// </summary>
		static IEnumerator Play(Tween t, UnityEngine.Object target, float from, float to, float duration, Action<float> set)
		{
			float time = 0;
			do
			{
				yield return null;
				if (target == null)
					yield break;
				time += Time.deltaTime;
				set(time < duration ? from + (to - from) * time / duration : to);
			} while (time < duration);
			t.onComplete?.Invoke();
		}
	}
}
