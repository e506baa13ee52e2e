/*
 * Puts the attached particle system's renderer on a named sorting layer and order, reapplying the
 * inspector values on Start and on every OnEnable.
 */
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
public class ParticleSystemSortingLayer : MonoBehaviour {
	public string sortingLayerName;
	public int sortingLayerOrder;
	// Use this for initialization
	void Start () {
		ChangeSortingLayer(sortingLayerName, sortingLayerOrder);
	}

	void OnEnable()
	{
		ChangeSortingLayer(sortingLayerName, sortingLayerOrder);
	}

	/// <summary>
	/// Also stores the values, so a later re-enable reapplies the last ones set through this
	/// method.
	/// </summary>
	public void ChangeSortingLayer (string name, int order) {
		this.sortingLayerName = name;
		this.sortingLayerOrder = order;
		
		particleSystem.renderer.sortingLayerName = name;
		particleSystem.renderer.sortingOrder = order;
	}
}
}
