using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Extensions
{
	/// <summary>
	/// Helpers for transforms used as containers of views, and for graphics.
	/// </summary>
	public static class TransfromExtensions
	{
		/// <summary>
		/// Destroys every child of the container.
		/// </summary>
		public static void ClearContainer(this Transform container)
		{
			for (int i = container.childCount - 1; i >= 0; i--)
			{
				UnityEngine.Object.Destroy(container.GetChild(i).gameObject);
			}
		}

		/// <summary>
		/// Instantiates the prefab as the container's last child, active, and hands it to the callback.
		/// </summary>
		public static void AddToContainer<T>(this Transform container, T prefab, Action<T> onCreated) where T : Component
		{
			T view = UnityEngine.Object.Instantiate(prefab, container);
			view.gameObject.SetActive(true);

			if (onCreated != null)
			{
				onCreated(view);
			}
		}

		/// <summary>
		/// Adds one view per data entry, in order; the callback gets the entry, its view and its index.
		/// </summary>
		public static void FillContainer<TData, TView>(this Transform container, IEnumerable<TData> data, TView prefab, Action<TData, TView, int> onCreated) where TView : Component
		{
			int index = 0;
			foreach (TData entry in data)
			{
				int entryIndex = index++;
				container.AddToContainer(prefab, view => onCreated(entry, view, entryIndex));
			}
		}

		/// <summary>
		/// Calls the action for each child that has a T component, with the child's index.
		/// </summary>
		public static void ForEach<T>(this Transform container, Action<T, int> action) where T : Component
		{
			for (int i = 0; i < container.childCount; i++)
			{
				T component = container.GetChild(i).GetComponent<T>();
				if (component != null)
				{
					action(component, i);
				}
			}
		}

		/// <summary>
		/// As ForEach, and does nothing for a missing container.
		/// </summary>
		public static void SafeForEach<T>(this Transform container, Action<T> action) where T : Component
		{
			if (container != null)
			{
				container.ForEach<T>((component, index) => action(component));
			}
		}

		public static void SetAlpha(this Graphic graphic, float alpha)
		{
			Color color = graphic.color;
			color.a = alpha;
			graphic.color = color;
		}
	}
}
