/*
 * Parallax settings for one layer: the per-axis speed factors and axis switches that
 * ParallaxCamera reads when it moves this layer's children. The layer finds the camera once in
 * Awake and stays in its list while enabled.
 */
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public class ParallaxLayer : MonoBehaviour
	{
		public Vector2 speed = Vector2.zero;
		
		public AxesBool parallaxAlong;
		
		public AxesBool fixedPositionAlong;
		
		[System.Serializable]
		public class AxesBool
		{
			public bool x;
			public bool y;
		}
		
		private ParallaxCamera _parallaxCamera = null;
		
		// Use this for initialization
		void Awake()
		{
			_parallaxCamera = FindObjectOfType<ParallaxCamera>();
		}
		
		void OnEnable()
		{
			if (_parallaxCamera != null)
			{
				_parallaxCamera.AddLayer(this);
			}
		}
		
		void OnDisable()
		{
			if (_parallaxCamera != null)
			{
				_parallaxCamera.RemoveLayer(this);
			}
		}
	}
}
