using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
	public class AnimateBtn : MonoBehaviour
	{

		public Sprite m_animSprite;
		private Sprite m_defSprite;

		/// <summary>
		/// Starts a new blink loop each time the object is enabled; Unity stops the coroutine when
		/// it is disabled, and the sprite it started with is put back.
		/// </summary>
		void OnEnable()
		{
			StartCoroutine(StartAnimateBtn());
		}

		void OnDisable()
		{
			GetComponent<Image>().sprite = m_defSprite;
		}

		IEnumerator StartAnimateBtn()
		{

			var image = GetComponent<Image>();
			// The sprite at start is kept as the one to restore, switching to m_animSprite every
			// 0.5 s.
			m_defSprite = image.sprite;

			while (true)
			{
				yield return new WaitForSeconds(0.5f);
				image.sprite = m_animSprite;

				yield return new WaitForSeconds(0.5f);
				image.sprite = m_defSprite;
			}
		}
	}
}
