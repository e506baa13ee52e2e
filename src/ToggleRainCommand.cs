/*
 * Moves the shared rain particles between sorting layers by bonus state: Background at order -10
 * inside a bonus, Foreground at order 0 otherwise.
 */
using UnityEngine;
using strange.extensions.command.impl;

namespace net.fendenor.mobile.evliya {
    public class ToggleRainCommand : Command {
        public ToggleRainCommand () {}

        [Inject]
        public bool isInsideBonus { get; set; }

        [Inject]
        public GameProgressData gameProgressData { get; set; }
        
        [Inject]
        public LayerSwitcher layerSwitcher { get; set; }

        public override void Execute () {

			if(isInsideBonus) {
				SetSortingLayers("Background", -10);
			} else {
				SetSortingLayers("Foreground", 0);
			}
        }
        
        private void SetSortingLayers(string name, int order) {
			// Passing true includes inactive children, so rain systems that are currently disabled
			// are switched as well.
			var sortingLayers = layerSwitcher.commonRainLayer.GetComponentsInChildren<ParticleSystemSortingLayer>(true);
			foreach (var sortingLayer in sortingLayers) {
				sortingLayer.ChangeSortingLayer(name, order);
			}
        }
    }
}
