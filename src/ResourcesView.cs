/*
 * Shows the player's gold and potion amounts and opens the matching purchase view when a buy
 * button is pressed. Start writes both amounts without animation. After that, each resource update
 * signal re-reads them from the player model and passes them on with animation.
 */
using net.fendenor.mobile.evliya;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
    public class ResourcesView : View
    {
        public InAppPurchaseView goldView;
        public InAppPurchaseView potionView;
        public Resource goldResource;
        public Resource potionResource;

        [Inject]
        public PlayerModel playerModel { get; set; }
        [Inject]
        public ResourceUpdateSignal resourceUpdateSignal { get; set; }

        protected override void Start()
        {
            base.Start();
            // The type argument must match each Resource's own type field, or that Resource
            // ignores the update.
            goldResource.UpdateResourceAmount(playerModel.GetGoldAmount(), false, ResourceType.Gold);
            potionResource.UpdateResourceAmount(playerModel.GetPotionAmount(), false, ResourceType.Potion);
            resourceUpdateSignal.AddListener(ResourcesUpdated);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            resourceUpdateSignal.RemoveListener(ResourcesUpdated);
        }

        public void BuyGoldButtonPressed()
        {
            goldView.gameObject.SetActive(true);
        }

        public void BuyPotionButtonPressed()
        {
            potionView.gameObject.SetActive(true);
        }

        private void ResourcesUpdated()
        {
            goldResource.UpdateResourceAmount(playerModel.GetGoldAmount(), true, ResourceType.Gold);
            potionResource.UpdateResourceAmount(playerModel.GetPotionAmount(), true, ResourceType.Potion);
        }
    }
}
