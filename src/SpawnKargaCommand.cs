/*
 * Spawns a Karga at a given height after a warning. A flight path indicator is placed in the
 * camera-following container. After 1.4 seconds a Karga is taken from the pool just right of the
 * view, and the indicator is destroyed. The prefab and container are looked up once and cached in
 * static fields.
 */
using UnityEngine;
using strange.extensions.command.impl;

namespace net.fendenor.mobile.evliya {
    public class SpawnKargaCommand : Command {
        [Inject]
        public IObjectPool<Karga> kargaPool { get; set; }

        [Inject]
        public float yPos { get; set; }
        
		private static GameObject _flightPathPrefab;
		private static Transform _cameraFollowContainer;
		
        public override void Execute() {
            if(_flightPathPrefab == null) {
				_flightPathPrefab = Resources.Load("GameElements/Karga Flight Path") as GameObject;
            }
			if(_cameraFollowContainer == null) {
				_cameraFollowContainer = GameObject.Find("Camera Follow Container").transform;
			}
			
			GameObject kargaIndicator = GameObject.Instantiate(_flightPathPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			KargaFlightPath flightPath = kargaIndicator.GetComponent<KargaFlightPath>();
			kargaIndicator.transform.parent = _cameraFollowContainer;
			// Local x is orthographicWidth minus the path's width: for example, width 8 and path
			// width 2 put it at local x 6. The next line then overwrites world y with yPos and
			// world z with 0.
			kargaIndicator.transform.localPosition = new Vector3(Utility.orthographicWidth - flightPath.width, 0f, 10f);
			kargaIndicator.transform.position = new Vector3(kargaIndicator.transform.position.x, yPos, 0f);
		
			// Retain keeps the command alive across the wait. Release in the callback ends it, so
			// the command only finishes once the callback runs.
			Retain();
			flightPath.WaitFor(1.4f, () => {
				SpawnKarga(yPos);
				GameObject.Destroy(kargaIndicator);
				Release();
			});
		}
		
		private void SpawnKarga(float yPos) {
			var karga = kargaPool.GetReusable();
			// Placed 1.2 times the orthographic width to the right of the camera's x, at the
			// requested height.
			karga.transform.position = new Vector3(Camera.main.transform.position.x + Utility.orthographicWidth * 1.2f, yPos, 0f);
		}
    }
}
