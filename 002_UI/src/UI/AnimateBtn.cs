using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
	public class AnimateBtn : MonoBehaviour
	{

		public Sprite m_animSprite;

		/// <summary>
		/// Starts a new blink loop each time the object is enabled; Unity stops the coroutine when
		/// it is disabled.
		/// </summary>
		void OnEnable()
		{
			StartCoroutine(StartAnimateBtn());
		}

		IEnumerator StartAnimateBtn()
		{

			var image = GetComponent<Image>();
			// The sprite at start is kept as the one to restore, switching to m_animSprite every
			// 0.5 s.
			Sprite def = image.sprite;

			while (true)
			{
				yield return new WaitForSeconds(0.5f);
				image.sprite = m_animSprite;

				yield return new WaitForSeconds(0.5f);
				image.sprite = def;
			}
		}
	}
}
