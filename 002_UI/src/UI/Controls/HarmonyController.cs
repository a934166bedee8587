/*
 * Coordinates an accordion of HarmonyElement sections, so that opening one section closes the
 * others. It gives each element the container and this controller, and measures how much height an
 * opened section may take.
 */
using System.Collections;
using System.Collections.Generic;
using UI.Extensions;
using UnityEngine;
using UnityEngine.Events;

namespace UI.Controls
{
	public class HarmonyController : MonoBehaviour
	{
		public HarmonyElement[] m_elements;
		public RectTransform m_container;
		public UnityAction<int> onElementOpened;

		private float m_preferendHeight;

		public float PreferendContentHeight
		{
			get { return m_preferendHeight; }
		}

		private void Awake()
		{
			for (var i = 0; i < m_elements.Length; i++)
			{
				var currentElement = m_elements[i];
				currentElement.RootContainer = m_container;
				currentElement.Controller = this;

				// Copied on each pass of the loop, so each callback reports its own element's
				// index.
				var index = i;
				currentElement.onElementOpened = () => onElementOpened(index);

				currentElement.SetClickAction(() =>
					{
						foreach (var otherElement in m_elements)
						{
							if (otherElement == currentElement)
								continue;

							otherElement.Close();
						}

						currentElement.Open();
					});
			}
		}

		private IEnumerator Start()
		{
			// Polls every frame until layout gives the elements some height, then keeps the rest
			// of the container's height: a container 800 high with sections totalling 300 gives
			// 500.
			while (true)
			{
				float elementsTotalHeight = 0;
				m_container.SafeForEach<HarmonyElement>(element =>
					{
						Debug.Log(element.GetComponent<RectTransform>().rect);
						elementsTotalHeight += element.GetComponent<RectTransform>().rect.height;
					});

				if (elementsTotalHeight > 0)
				{
					m_preferendHeight = m_container.rect.height - elementsTotalHeight;
					break;
				}
				
				yield return null;
			}
		}
	}
}
