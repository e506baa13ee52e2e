// The scenes and prefabs the engine would hold as assets, built in code with only the objects,
// components and inspector values that the game's code reads.
using System;
using System.Collections.Generic;
using net.fendenor.mobile.evliya;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes {
    public static void Register() {
        UnityHost.RegisterScene("MenuScene", BuildMenuScene);
        RegisterBooster<MagnetBooster>("Magnet", "1000g 2500g 5000g 10000g 20p", "6 8 10 12 15");
        RegisterBooster<DoubleScoreBooster>("Double Score", "1000g 2500g 5000g 10000g 20p", "6 8 10 12 15");
        RegisterBooster<ShieldBooster>("Shield", "1500g 3000g 6000g 12000g 25p", "5 7 9 11 13");
        RegisterBooster<GoldenAxeBooster>("Golden Axe", "1500g 3000g 6000g 12000g 25p", "5 7 9 11 13");
        RegisterBooster<Wingo>("Wingo", "2000g 4000g 8000g 16000g 30p", "4 5 6 7 8");
        RegisterBooster<RollBooster>("Roll", "2000g 4000g 8000g 16000g 30p", "3 4 5 6 7");
    }

    /// <summary>A new object, under a parent when one is given.</summary>
    public static GameObject Obj(string name, GameObject parent = null) {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    static void RegisterBooster<T>(string name, string prices, string durations) where T : Booster {
        UnityHost.RegisterAsset("GameElements/Collectibles/" + name, () => {
            GameObject prefab = Obj(name);
            T booster = prefab.AddComponent<T>();
            booster.description = new Booster.Description {
                iconSprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero, 100),
                prices = new List<string>(prices.Split(' ')),
                durations = new List<string>(durations.Split(' ')).ConvertAll(int.Parse)
            };
            return prefab;
        });
    }

    static void BuildMenuScene() {
        GameObject camera = Obj("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        Obj("EventSystem").AddComponent<EventSystem>();
        Obj("UISoundManager").AddComponent<UISoundManager>();
        GameObject canvas = Obj("Canvas");
        canvas.AddComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;

        Obj("Root").AddComponent<EvliyaMenuRoot>();
    }
}
