using UnityEngine;
using strange.extensions.context.impl;
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya
{
	/// <summary>
	/// A marker in a level slice that, on entering the camera trigger, puts a pooled object at its
	/// place; it stays, so a slice reused from its pool is filled again.
	/// </summary>
	public abstract class Placeholder : View
	{
		protected IInjectionBinder injectionBinder {
			get { return ((MVCSContext)Context.firstContext).injectionBinder; }
		}

		protected override void Awake() {
			base.Awake();
		}

		protected abstract Transform getActualObject();

		public void PlaceActualObject() {
			Transform actualObject = getActualObject();
			if (actualObject != null) {
				actualObject.SetParent(transform.parent);
				actualObject.position = transform.position;
			}
		}
	}
}
