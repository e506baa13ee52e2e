using UnityEngine;
using System.Collections.Generic;

namespace net.fendenor.mobile.evliya
{
	/// <summary>
	/// Moves every registered layer's children against this transform's motion each frame, so
	/// backgrounds scroll at their own speed.
	/// </summary>
	public class ParallaxCamera : MonoBehaviour
	{
		private Vector3 _previousPosition = Vector3.zero;
		
		private List<ParallaxLayer> _parallaxLayers = new List<ParallaxLayer>();
		
		private void Start()
		{
			_previousPosition = transform.position;
		}
	
		private void LateUpdate()
		{
			// The movement since the last LateUpdate. It is taken after the camera has moved this
			// frame, so the layers follow the final camera position.
			Vector3 delta = transform.position - _previousPosition;
			_previousPosition = transform.position;

			// for each item, restrict axes, then apply translation (-1 because we want the background to go at the opposite direction, scale by the speed), then update the game object _previous position.
			foreach (ParallaxLayer layer in _parallaxLayers)
			{
				Vector3 restrictedDelta = delta;
				if (!layer.parallaxAlong.x)
				{
					restrictedDelta.x = 0;
				}
				if (!layer.parallaxAlong.y)
				{
					restrictedDelta.y = 0;
				}
				restrictedDelta.x *= -1 * layer.speed.x;
				restrictedDelta.y *= -1 * layer.speed.y;
				// Only the children are moved, never the layer transform itself.
				foreach (Transform childTransform in layer.transform)
				{
					childTransform.Translate(restrictedDelta);
				}
			}
		}
		
		public void AddLayer(ParallaxLayer layer)
		{
			_parallaxLayers.Add(layer);
		}
		
		public void RemoveLayer(ParallaxLayer layer)
		{
			_parallaxLayers.Remove(layer);
		}
		
	}
}
