/*
 * Drives a five-tab menu in which each tab pairs a button with a content panel. Selecting a tab
 * shows its panel, marks its button and writes its localized title into the shared header, while
 * the other tabs are hidden. Start builds the tab array, restores the buttons that start active
 * and fills in the badge counts. After that, presses go through MenuTabButtonPressed, and each
 * resource update signal refreshes the character and boosters badges.
 */
using System;
using net.fendenor.mobile.evliya;
using net.fendenor.mobile.localization;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace net.fendenor.mobile.evliya
{
    public class MenuTabBar : View
    {
        public MenuTab leadershipTab;
        public MenuTab objectivesTab;
        public MenuTab characterTab;
        public MenuTab boostersTab;
        public MenuTab settingsTab;

        public Text tabHeader;

        [Inject]
        public ILocalizationManager localizationManager { get; set; }
        [Inject]
        public ResourceUpdateSignal resourceUpdateSignal { get; set; }
        [Inject]
        public PlayerModel playerModel { get; set; }
        [Inject]
        public CharacterManager characterManager { get; set; }
        [Inject]
        public BoosterManager boosterManager { get; set; }

        private MenuTab[] _menuTabArray;

        /// <summary>
        /// Serializable so each tab's panel, button and header can be filled in from the inspector;
        /// headerString is a localization key, not display text.
        /// </summary>
        [Serializable]
        public class MenuTab
        {
            public GameObject panel;
            public TabBarButton tabBarButton;
            public string headerString;

            public void SelectTab(Text header, ILocalizationManager localizationManager)
            {
                tabBarButton.SelectButton();
                panel.SetActive(true);
                header.text = localizationManager.GetLocalizedString(headerString);
            }

            public void DeselectTab()
            {
                tabBarButton.DeselectButton();
                panel.SetActive(false);
                
            }
        }

        protected override void Start()
        {

            base.Start();

            resourceUpdateSignal.AddListener(OnResourceUpdate);

            // The order matters. When several buttons start active, each one is selected in turn,
            // and the last one in this order leaves its title in the header.
            _menuTabArray = new MenuTab[] { leadershipTab, objectivesTab, characterTab, boostersTab, settingsTab };

            for (int i = 0; i < _menuTabArray.Length; i++)
            {
                MenuTab tab = _menuTabArray[i];
                TabBarButton button = tab.tabBarButton;

                if (button.isButtonActive)
                {
                    tab.SelectTab(tabHeader, localizationManager);
                }
                else
                {
                    tab.DeselectTab();
                }
            }

            UpdateImprovementCountNumbers();

        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            resourceUpdateSignal.RemoveListener(OnResourceUpdate);
        }

        /// <summary>
        /// Needs Start to have built the array first. The pressed GameObject is compared with each
        /// tab's button object, and one that matches no tab deselects all five.
        /// </summary>
        public void MenuTabButtonPressed(GameObject selectedButton)
        {
            for (int i = 0; i < _menuTabArray.Length; i++)
            {
                MenuTab tab = _menuTabArray[i];
                GameObject buttonObject = tab.tabBarButton.gameObject;

                if (buttonObject == selectedButton)
                {
                    tab.SelectTab(tabHeader, localizationManager);
                }
                else
                {
                    tab.DeselectTab();
                }
            }
        }

        private void OnResourceUpdate()
        {
            UpdateImprovementCountNumbers();
        }

        /// <summary>
        /// Only the character and boosters tabs carry counts. Both weigh the current gold and
        /// potion amounts against their own list of improvable items.
        /// </summary>
        private void UpdateImprovementCountNumbers()
        {
          characterTab.tabBarButton.SetCount(ResourceUtil.GetImprovementCount(playerModel.GetGoldAmount(), playerModel.GetPotionAmount(), characterManager.GetCharacterImprovableItemList()));
          boostersTab.tabBarButton.SetCount(ResourceUtil.GetImprovementCount(playerModel.GetGoldAmount(), playerModel.GetPotionAmount(), boosterManager.GetBoosterImprovableItemList()));
        }
    }
}
