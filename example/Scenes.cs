// The scenes and prefabs the engine would hold as assets, built in code with only the objects,
// components and inspector values that the game's code reads.
using System;
using System.Collections.Generic;
using net.fendenor.mobile.evliya;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes {
    /// <summary>
    /// One shared one-pixel sprite, pivot at the bottom-left corner and 100 pixels per unit, fills
    /// every sprite field the game code reads, so none of them is null.
    /// </summary>
    static readonly Sprite blank = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero, 100);

    /// <summary>
    /// Game.Start calls this before loading the menu scene, so the booster prefabs and popup assets
    /// are registered by the time BuildMenuScene runs and the boosters panel loads them by path.
    /// </summary>
    public static void Register() {
        UnityHost.RegisterScene("MenuScene", BuildMenuScene);
        RegisterGameScene();
        // Each booster gets five space-separated prices and five durations; the durations are
        // parsed as integers when the prefab is built, so a non-number there throws at that point.
        RegisterBooster<MagnetBooster>("Magnet", "1000g 2500g 5000g 10000g 20p", "6 8 10 12 15");
        RegisterBooster<DoubleScoreBooster>("Double Score", "1000g 2500g 5000g 10000g 20p", "6 8 10 12 15");
        RegisterBooster<ShieldBooster>("Shield", "1500g 3000g 6000g 12000g 25p", "5 7 9 11 13");
        RegisterBooster<GoldenAxeBooster>("Golden Axe", "1500g 3000g 6000g 12000g 25p", "5 7 9 11 13");
        RegisterBooster<Wingo>("Wingo", "2000g 4000g 8000g 16000g 30p", "4 5 6 7 8");
        RegisterBooster<RollBooster>("Roll", "2000g 4000g 8000g 16000g 30p", "3 4 5 6 7");
        UnityHost.RegisterAsset("MenuElements/GenericPopup", BuildGenericPopup);
        UnityHost.RegisterAsset("MenuElements/LoadingWidget", () => { GameObject w = Obj("LoadingWidget"); TextOn(w, "Info"); return w; });
        UnityHost.RegisterAsset("MenuElements/DailyBonus", () => { GameObject b = Obj("DailyBonus"); TextOn(b, "Text", "Daily bonus"); return b; });
    }

    /// <summary>A new object, under a parent when one is given.</summary>
    public static GameObject Obj(string name, GameObject parent = null) {
        // The object starts at the scene root; SetParent with false keeps its local position,
        // rotation and scale rather than its world ones.
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }
    /// <summary>
    /// The text defaults to empty, so a label the game fills later starts blank rather than null.
    /// </summary>
    static Text TextOn(GameObject parent, string name, string text = "") {
        Text t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }
    static Image ImageOn(GameObject parent, string name) { return Obj(name, parent).AddComponent<Image>(); }
    /// <summary>
    /// Each button carries an Image, a Button and a ButtonSound; Tab reuses the Image as the tab's
    /// background.
    /// </summary>
    static GameObject ButtonOn(GameObject parent, string name) {
        GameObject go = Obj(name, parent);
        go.AddComponent<Image>();
        go.AddComponent<Button>();
        go.AddComponent<ButtonSound>();
        return go;
    }
    static List<GameObject> Stars(GameObject parent, int count) {
        var stars = new List<GameObject>();
        // Stars start inactive, and CharacterImprovementView switches on only those up to the
        // current level, e.g. level 2 lights Star1 and Star2.
        for (int i = 0; i < count; i++) { GameObject s = Obj("Star" + (i + 1), parent); s.SetActive(false); stars.Add(s); }
        return stars;
    }

    /// <summary>
    /// Registers a builder under a path made from the display name, e.g.
    /// GameElements/Collectibles/Double Score, keeping the space that the boosters panel also uses
    /// when it loads the prefab.
    /// </summary>
    static void RegisterBooster<T>(string name, string prices, string durations) where T : Booster {
        UnityHost.RegisterAsset("GameElements/Collectibles/" + name, () => {
            GameObject prefab = Obj(name);
            SpriteOn(prefab);
            Box(prefab, 1, 1, true);
            // Only Wingo needs Feet and Particles, and they are added before the component so its
            // fields can be set right after it.
            if (typeof(T) == typeof(Wingo)) { Obj("Feet", prefab); Obj("Particles", prefab); }
            T booster = prefab.AddComponent<T>();
            // GetChild(0) and GetChild(1) assume Feet and Particles are the prefab's first two
            // children, in that order.
            if (booster is Wingo wingo) { wingo.feet = prefab.transform.GetChild(0); wingo.particleSystemObject = prefab.transform.GetChild(1).gameObject; }
            // A new Description replaces whatever the component held, with the shared blank icon.
            booster.description = new Booster.Description {
                iconSprite = blank,
                prices = new List<string>(prices.Split(' ')),
                durations = new List<string>(durations.Split(' ')).ConvertAll(int.Parse)
            };
            return prefab;
        });
    }

    /// <summary>
    /// The popup's main button is the red one; its label is a child of that button, and the red and
    /// green sprites are the same blank sprite.
    /// </summary>
    static GameObject BuildGenericPopup() {
        GameObject go = Obj("GenericPopup");
        GenericPopup popup = go.AddComponent<GenericPopup>();
        popup.backgroundPanel = Obj("Background", go);
        popup.mainText = TextOn(go, "MainText");
        popup.mainButton = ButtonOn(go, "RedButton");
        popup.redButtonText = TextOn(popup.mainButton, "Text");
        popup.closeButton = ButtonOn(go, "CloseButton");
        popup.redButtonSprite = popup.greenButtonSprite = blank;
        return go;
    }

    static void BuildMenuScene() {
        GameObject camera = Obj("Main Camera");
        // The MainCamera tag is what lets Camera.main find this camera.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        Obj("EventSystem").AddComponent<EventSystem>();
        Obj("AdmobService").AddComponent<AdmobService>();
        Obj("ChartboostService").AddComponent<ChartboostService>();

        // Built inactive, then woken at once, parents first, as a loaded scene is.
        GameObject root = Obj("Root");
        root.SetActive(false);
        root.AddComponent<EvliyaMenuRoot>();
        // The sound manager gets a clip object so its click field is not null.
        Obj("UISoundManager", root).AddComponent<UISoundManager>().clickClip = new AudioClip();
        GameObject canvas = Obj("Canvas", root);
        canvas.AddComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;

        // The two shop views are built first because the menu canvas, resources view, character
        // panel and boosters panel all hold these same instances.
        InAppPurchaseView goldShop = Shop(canvas, "GoldPurchaseView", InAppPurchaseItemType.Gold, "Chip");
        InAppPurchaseView potionShop = Shop(canvas, "PotionPurchaseView", InAppPurchaseItemType.Potion, "Elixir");
        MenuCanvas menuCanvas = canvas.AddComponent<MenuCanvas>();
        menuCanvas.goldPurchaseView = goldShop.gameObject;
        menuCanvas.potionPurchaseView = potionShop.gameObject;

        ResourcesView resources = Obj("ResourcesView", canvas).AddComponent<ResourcesView>();
        resources.goldView = goldShop;
        resources.potionView = potionShop;
        resources.goldResource = ResourceOn(resources.gameObject, "Gold Resource", ResourceType.Gold);
        resources.potionResource = ResourceOn(resources.gameObject, "Potion Resource", ResourceType.Potion);

        GameObject tabs = Obj("MenuTabBar", canvas);
        MenuTabBar tabBar = tabs.AddComponent<MenuTabBar>();
        tabBar.tabHeader = TextOn(tabs, "TabHeader");
        // Each panel is built as a child of the canvas before its tab, and only the leadership tab
        // starts selected.
        tabBar.leadershipTab = Tab(tabs, "Leadership", "LEADERSHIP", LeadershipPanel(canvas), true);
        tabBar.objectivesTab = Tab(tabs, "Objectives", "OBJECTIVES", ObjectivesPanel(canvas), false);
        tabBar.characterTab = Tab(tabs, "Character", "CHARACTER", CharacterPanel(canvas, goldShop, potionShop), false);
        tabBar.boostersTab = Tab(tabs, "Boosters", "BOOSTERS", BoostersPanel(canvas, goldShop, potionShop), false);
        tabBar.settingsTab = Tab(tabs, "Settings", "SETTINGS", SettingsPanel(canvas), false);

        Obj("DailyBonusManager", canvas).AddComponent<DailyBonusManager>();
        GameObject localized = Obj("StartLabel", canvas);
        localized.AddComponent<Localize>();
        TextOn(localized, "StartText", "START");
        ButtonOn(root, "StartButton").AddComponent<StartButton>();
        // Activating Root wakes everything under it, but the two shop views stay inactive because
        // they were deactivated themselves; they appear only when something activates them, as
        // CharacterImprovementView does when the player cannot pay.
        root.SetActive(true);
    }

    static InAppPurchaseView Shop(GameObject canvas, string name, InAppPurchaseItemType type, string idStem) {
        GameObject go = Obj(name, canvas);
        // Deactivated before its items are added, so none of the shop's components wake until the
        // view is opened.
        go.SetActive(false);
        InAppPurchaseView view = go.AddComponent<InAppPurchaseView>();
        for (int i = 1; i <= 5; i++) {
            // Item objects are named stem plus a three-digit number, e.g. Chip003 for i = 3, and
            // the item id is a fixed prefix followed by that same name; the padding stays three
            // digits only for single-digit i, which the loop's 1 to 5 keeps.
            GameObject itemObject = ButtonOn(go, idStem + "00" + i);
            InAppPurchaseItem item = itemObject.AddComponent<InAppPurchaseItem>();
            item.id = "net.fendenor.EvliyaCelebi." + idStem + "00" + i;
            item.itemType = type;
            item.amountText = TextOn(itemObject, "Amount");
            item.priceText = TextOn(itemObject, "Price");
        }
        // The close button gets only what ButtonOn adds; no click handler is wired here.
        ButtonOn(go, name + "Close");
        return view;
    }

    static Resource ResourceOn(GameObject parent, string name, ResourceType type) {
        GameObject go = Obj(name, parent);
        Text text = TextOn(go, "Amount");
        Resource resource = go.AddComponent<Resource>();
        resource.text = text;
        resource.type = type;
        return resource;
    }

    /// <summary>
    /// The tab button's count text sits inside a Badge object, and every icon and state sprite is
    /// the shared blank sprite, so only isButtonActive sets the tabs apart.
    /// </summary>
    static MenuTabBar.MenuTab Tab(GameObject bar, string name, string header, GameObject panel, bool selected) {
        GameObject button = ButtonOn(bar, name + "TabButton");
        TabBarButton tabButton = button.AddComponent<TabBarButton>();
        tabButton.backgroundImage = button.GetComponent<Image>();
        tabButton.iconImage = ImageOn(button, "Icon");
        tabButton.countText = TextOn(Obj("Badge", button), "Count");
        tabButton.isButtonActive = selected;
        tabButton.defaultIcon = tabButton.selectedIcon = tabButton.defaultStateSprite = blank;
        tabButton.selectedStateSprite = tabButton.highlightedPressedStateSprite = blank;
        return new MenuTabBar.MenuTab { panel = panel, tabBarButton = tabButton, headerString = header };
    }

    static GameObject LeadershipPanel(GameObject canvas) {
        GameObject go = Obj("LeadershipPanel", canvas);
        LeadershipPanel panel = go.AddComponent<LeadershipPanel>();
        // The cell content lives two levels down, under ScrollView, and carries a vertical layout
        // group, so any cells placed there stack vertically.
        GameObject content = Obj("ScrollViewContent", Obj("ScrollView", go));
        content.AddComponent<VerticalLayoutGroup>();
        panel.scrollViewContent = content.AddComponent<ScrollViewContent>();
        panel.connectView = ImageOn(content, "ConnectView");
        ButtonOn(panel.connectView.gameObject, "FacebookConnectButton");
        // The offline score view is a cell placed in the content, while the leadership view prefab
        // is a separate, parentless copy of the same layout.
        panel.offlineScoreView = LeadershipCell(content, "OfflineScoreView");
        panel.leadershipViewPrefab = UnityHost.BuildAsset(() => LeadershipCell(null, "LeadershipView").gameObject);
        // The ranking button prefab is built the same way, with its background taken from the
        // button's own Image.
        panel.googlePlayButtonPrefab = UnityHost.BuildAsset(() => {
            GameObject b = ButtonOn(null, "GooglePlayButton");
            GooglePlayButton button = b.AddComponent<GooglePlayButton>();
            button.backgroundImage = b.GetComponent<Image>();
            button.connectText = TextOn(b, "Connect");
            button.rankingHeaderText = TextOn(b, "RankingHeader");
            button.rankingText = TextOn(b, "Ranking");
            return b;
        });
        return go;
    }

    static LeadershipView LeadershipCell(GameObject parent, string name) {
        GameObject go = Obj(name, parent);
        LeadershipView cell = go.AddComponent<LeadershipView>();
        cell.background = go.AddComponent<Image>();
        cell.ranking = TextOn(go, "Ranking");
        cell.playerImageBackground = ImageOn(go, "PictureBackground");
        cell.playerImage = ImageOn(cell.playerImageBackground.gameObject, "Picture");
        cell.playerName = TextOn(go, "Name");
        cell.score = TextOn(go, "Score");
        cell.inviteButton = ButtonOn(go, "InviteButton").GetComponent<Button>();
        // The invite button and its text exist on every cell, but the button starts hidden.
        cell.inviteButton.gameObject.SetActive(false);
        cell.inviteText = TextOn(go, "InviteText");
        cell.invitePlayerSprite = cell.selfBackgroundSprite = blank;
        return cell;
    }

    static GameObject ObjectivesPanel(GameObject canvas) {
        GameObject go = Obj("ObjectivesPanel", canvas);
        ObjectivesPanel panel = go.AddComponent<ObjectivesPanel>();
        panel.remainingTimeText = TextOn(go, "RemainingTime");
        for (int i = 1; i <= 3; i++) {
            // Three timed Objective and three untimed StaticObjective components are created
            // alternately, so the children run TimedObjective1, UntimedObjective1, TimedObjective2
            // and so on.
            panel.timedAchievementObjects.Add(ObjectiveOn<Objective>(go, "TimedObjective" + i));
            panel.untimedAchievementObjects.Add(ObjectiveOn<StaticObjective>(go, "UntimedObjective" + i));
        }
        return go;
    }

    /// <summary>
    /// The constraint lets the same layout serve Objective and its StaticObjective subtype.
    /// </summary>
    static T ObjectiveOn<T>(GameObject parent, string name) where T : Objective {
        GameObject go = Obj(name, parent);
        T objective = go.AddComponent<T>();
        objective.icon = ImageOn(go, "Icon");
        objective.description = TextOn(go, "Description");
        objective.progressText = TextOn(go, "Progress");
        GameObject bar = Obj("ProgressBar", go);
        objective.progressBar = bar.AddComponent<ProgressBar>();
        objective.progressBar.slider = bar.AddComponent<Slider>();
        objective.check = Obj("Check", go);
        objective.completedBackground = Obj("CompletedBackground", go);
        GameObject giftObject = Obj("Gift", go);
        // The gift is a separate component with its own icon and amount, and both the gold and
        // potion icons are the blank sprite.
        objective.gift = giftObject.AddComponent<ObjectiveGift>();
        objective.gift.icon = ImageOn(giftObject, "Icon");
        objective.gift.amountText = TextOn(giftObject, "Amount");
        objective.goldIcon = objective.potionIcon = blank;
        return objective;
    }

    static GameObject CharacterPanel(GameObject canvas, InAppPurchaseView goldShop, InAppPurchaseView potionShop) {
        GameObject go = Obj("CharacterImprovementPanel", canvas);
        CharacterImprovementPanel panel = go.AddComponent<CharacterImprovementPanel>();
        panel.lifeImprovement = ImprovementOn(go, "LifeImprovement");
        panel.axeImprovement = ImprovementOn(go, "AxeImprovement");
        panel.goldPurchaseView = goldShop;
        panel.potionPurchaseView = potionShop;
        return go;
    }

    static CharacterImprovementView ImprovementOn(GameObject parent, string name) {
        GameObject go = Obj(name, parent);
        CharacterImprovementView view = go.AddComponent<CharacterImprovementView>();
        view.valueText = TextOn(go, "Value");
        // The cost text and icon share a Cost parent; when the feature reaches its top level,
        // CharacterImprovementView hides that parent, taking both with it.
        GameObject cost = Obj("Cost", go);
        view.cost = TextOn(cost, "Amount");
        view.costIcon = ImageOn(cost, "Icon");
        view.enhanceButton = ButtonOn(go, name + "Button").GetComponent<Button>();
        view.goldIcon = view.elixirIcon = blank;
        // Three stars here against five on each booster view; CharacterImprovementView lights only
        // as many as exist, so a level above three shows all three.
        view.stars = Stars(go, 3);
        return view;
    }

    static GameObject BoostersPanel(GameObject canvas, InAppPurchaseView goldShop, InAppPurchaseView potionShop) {
        GameObject go = Obj("BoostersPanel", canvas);
        // The six names match the registered booster assets, including their spaces.
        foreach (string name in new[] { "Magnet", "Double Score", "Shield", "Golden Axe", "Wingo", "Roll" }) {
            // Spaces are dropped only for object names, e.g. Double Score gives
            // DoubleScoreBoosterView and DoubleScoreEnhanceButton.
            string id = name.Replace(" ", "");
            GameObject viewObject = Obj(id + "BoosterView", go);
            BoosterView view = viewObject.AddComponent<BoosterView>();
            view.icon = ImageOn(viewObject, "Icon");
            view.boosterNameText = TextOn(viewObject, "Name");
            view.descriptionText = TextOn(viewObject, "Description");
            GameObject cost = Obj("Cost", viewObject);
            view.cost = TextOn(cost, "Amount");
            view.costIcon = ImageOn(cost, "Icon");
            view.enhanceButton = ButtonOn(viewObject, id + "EnhanceButton").GetComponent<Button>();
            // The load uses the name with its space, so it finds the prefab registered under
            // GameElements/Collectibles/Double Score; a name with no registered asset would give
            // null, and the GetComponent call would then throw.
            view.booster = ((GameObject)Resources.Load("GameElements/Collectibles/" + name)).GetComponent<Booster>();
            view.goldView = goldShop;
            view.potionView = potionShop;
            view.goldIcon = view.elixirIcon = blank;
            view.stars = Stars(viewObject, 5);
        }
        return go;
    }

    static GameObject SettingsPanel(GameObject canvas) {
        GameObject go = Obj("SettingsPanel", canvas);
        SettingsPanel panel = go.AddComponent<SettingsPanel>();
        panel.leftImage = ImageOn(go, "LeftControls");
        panel.rightImage = ImageOn(go, "RightControls");
        panel.arrowButtonsSprite = panel.actionButtonsSprite = blank;
        SettingsButtonOn(go, "MusicButton", Setting.MUSIC_ACTIVE);
        SettingsButtonOn(go, "SoundButton", Setting.AUDIO_ACTIVE);
        SettingsButtonOn(go, "VibrationButton", Setting.VIBRATION_ACTIVE);
        SettingsButtonOn(go, "NotificationButton", Setting.NOTIFICATION_ACTIVE);
        // These five buttons get only ButtonOn's components and no setting.
        foreach (string name in new[] { "SuggestionsButton", "HelpButton", "FacebookButton", "TwitterButton", "ControlsButton" }) ButtonOn(go, name);
        return go;
    }

    /// <summary>
    /// Each settings button ties one Setting value to its own Image, which it uses as its icon.
    /// </summary>
    static void SettingsButtonOn(GameObject parent, string name, Setting setting) {
        GameObject go = ButtonOn(parent, name);
        SettingsButton button = go.AddComponent<SettingsButton>();
        button.icon = go.GetComponent<Image>();
        button.activeSprite = blank;
        // The inactive sprite is a separate Sprite object, so it differs by reference from the
        // active blank one.
        button.inactiveSprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero, 100);
        button.settingType = setting;
    }
}
