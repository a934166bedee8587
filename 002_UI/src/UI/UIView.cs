using System;
using UnityEngine;

namespace UI
{
	/// <summary>
	/// Base of the views that show one data object; subclasses call base.SetData first.
	/// </summary>
	public abstract class UIView<T> : MonoBehaviour
	{
		protected T m_data;

		public virtual void SetData(T data)
		{
			m_data = data;
		}

		/// <summary>
		/// Runs the setter only for a component that is set in the inspector.
		/// </summary>
		protected void SafeSetData<TComponent>(TComponent component, Action<TComponent> setter) where TComponent : Component
		{
			if (component != null)
			{
				setter(component);
			}
		}
	}
}
