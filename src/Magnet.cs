/*
 * Trigger area that pulls MagneticMaterial objects toward itself. While disabled it only records
 * the materials that enter and forgets those that leave. Enable pulls in everything recorded and
 * then attracts each material the moment it enters. Disable stops attracting newcomers and hides
 * its first child. Its local position follows the player state through StateChangedSignal, which
 * it subscribes to in Awake and leaves in OnDestroy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine.UI;

namespace net.fendenor.mobile.evliya
{
	public class Magnet : View
	{
		public bool isEnabled { get; private set; }

		private List<MagneticMaterial> nearbyMaterials = new List<MagneticMaterial>();
		
		[Inject]
		public StateChangedSignal stateChangedSignal { get; set; }
		
		protected override void Awake()
		{
			base.Awake();
			isEnabled = false;
			stateChangedSignal.AddListener(OnStateChange);
		}
		
		protected override void OnDestroy()
		{
			base.OnDestroy();
			stateChangedSignal.RemoveListener(OnStateChange);
		}

		private void OnTriggerEnter2D(Collider2D collider)
		{
			MagneticMaterial material = collider.gameObject.GetComponent<MagneticMaterial>();
			
			if (material == null)
			{
				return;
			}
			if (isEnabled)
			{
				material.AttractedBy(this);
			}
			else
			{
				// Remembered so that a later Enable can pull in what is already inside the
				// trigger.
				nearbyMaterials.Add(material);
			}
		}
		
		private void OnTriggerExit2D(Collider2D collider)
		{
			MagneticMaterial material = collider.gameObject.GetComponent<MagneticMaterial>();
			if (material == null)
			{
				return;
			}
			if (nearbyMaterials.Contains(material))
			{
				nearbyMaterials.Remove(material);
			}
		}
		
		/// <summary>
		/// SLIDE and ROLL lower the magnet to fixed local offsets, and every other state returns it
		/// to the default offset.
		/// </summary>
		private void OnStateChange(State newState)
		{
			if (newState.type == State.StateType.SLIDE)
			{
				transform.localPosition = new Vector3(0.0f, -0.86144f, transform.localPosition.z);
			}
			else if (newState.type == State.StateType.ROLL)
			{
				transform.localPosition = new Vector3(-0.017801f, -0.81186f, transform.localPosition.z);
			}
			else
			{
				transform.localPosition = new Vector3(0.23641f, 0.0f, transform.localPosition.z);
			}
		}
		
		public void Enable(bool enableParticleSystem)
		{
			isEnabled = true;
			if (enableParticleSystem)
			{
				// The first child is shown only on request but is always hidden by Disable.
				transform.GetChild(0).gameObject.SetActive(true);
			}
			foreach (MagneticMaterial material in nearbyMaterials)
			{
				material.AttractedBy(this);
			}
			// The list is emptied because these materials now track the magnet themselves.
			nearbyMaterials.Clear();
		}
		
		public void Disable()
		{
			isEnabled = false;
			transform.GetChild(0).gameObject.SetActive(false);
		}
	}
}
