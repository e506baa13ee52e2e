/*
 * Counts frames and unscaled time in two ways: a running total for the average since the last
 * reset, and a window of at least one second that yields the current FPS. Each time a window
 * closes, the minimum is updated and the counters restart. A signal is dispatched if that window's
 * rate is below threshold.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya
{
	/// <summary>
	/// Measures the frame rate of each level section and warns once a second when it is low.
	/// </summary>
	public class FPSHud : View
	{
		[Inject]
		public FPSIsBelowThresholdSignal fpsIsBelowThresholdSignal { get; set; }

		public float threshold = 25f;
		public float minFPS { get; private set; }
		/// <summary>
		/// This is the total frames divided by total unscaled time since the last reset, or 0
		/// before the first frame.
		/// </summary>
		public float averageFPS { get { return _frames == 0 ? 0 : _frames / _time; } }

		private int _frames;
		private float _time;
		private int _windowFrames;
		private float _windowTime;

		protected override void Awake() {
			base.Awake();
			ResetFPSCalculations();
		}

		public void ResetFPSCalculations() {
			// Starting at MaxValue makes the first finished window set the minimum. The window
			// counters are not reset here, so a window can span a reset.
			minFPS = float.MaxValue;
			_frames = 0;
			_time = 0;
		}

		void Update() {
			float dt = Time.unscaledDeltaTime;
			_frames++; _time += dt;
			_windowFrames++; _windowTime += dt;
			// A window closes at one unscaled second or more. For example, 30 frames in 1.02 s
			// gives 29.4 FPS, which is below 25 is false, so no signal is sent.
			if (_windowTime >= 1f) {
				float fps = _windowFrames / _windowTime;
				// For a non-negative fps, clamping to the range 0 to minFPS keeps the smaller of
				// fps and minFPS.
				minFPS = Mathf.Clamp(fps, 0, minFPS);
				_windowFrames = 0; _windowTime = 0;
				if (fps < threshold) {
					fpsIsBelowThresholdSignal.Dispatch(fps);
				}
			}
		}
	}
}
