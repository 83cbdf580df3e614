/*
 * Builds the persistent services scene. Each service component gets its own root object, is set up
 * while that object is inactive, is marked to survive later scene loads, and is then switched on,
 * one service after another in the listed order. Because activation comes last, each service's
 * Awake and OnEnable already see what its setup filled in, such as SoundManager's two audio
 * sources or Cloud's canvas group and its three hidden notice objects.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // The persistent services, each on a root object kept across scenes. Manager's Start then
    // begins the sign-in and opens 001_Intro.
    [Scene("000_Initialization")]
    static void Initialization()
    {
        // An object wakes once its fields are set, as a loaded scene's objects do.
        T Service<T>(Action<T> setup = null) where T : Component
        {
            var go = new GameObject(typeof(T).Name);
            // Inactive first, so the component added next does not wake before setup has filled
            // its fields.
            go.SetActive(false);
            var c = go.AddComponent<T>();
            setup?.Invoke(c);
            // Without DontDestroyOnLoad the service would be destroyed when 001_Intro replaces
            // this scene.
            UnityEngine.Object.DontDestroyOnLoad(go);
            go.SetActive(true);
            return c;
        }

        Service<Manager>();
        Service<AppInfomation>(a => a.market = Market.GOOGLE);
        Service<User>();
        Service<StageManager>();
        Service<SoundManager>(s =>
        {
            s.bgmAudio = s.gameObject.AddComponent<AudioSource>();
            s.fxAudio = s.gameObject.AddComponent<AudioSource>();
        });
        // Cloud's children hang under its own canvas, so the cover and notices draw over whatever
        // scene is loaded.
        Service<Cloud>(c =>
        {
            c.gameObject.AddComponent<Canvas>();
            c.cloud = Ui("Cloud", c.transform).AddComponent<CanvasGroup>();
            c.internet = Ui("Internet", c.transform, false);
            c.indicator = Ui("Indicator", c.transform, false);
            c.onAir = Ui("OnAir", c.transform, false);
        });
        Service<MyEveryPlay>();
        Service<MyAnalytics>();
        Service<PermissionManager>();
        Service<RecordManager>(r =>
        {
            r.gameObject.AddComponent<Canvas>();
            var button = Ui("RecButton", r.transform, false);
            button.AddComponent<Image>();
            r._recButton = button.AddComponent<Button>();
            // The record button starts hidden but is already wired to ActiveRec, so showing it is
            // enough to make it work.
            r._recButton.onClick.AddListener(r.ActiveRec);
        });
        Service<ServerInterface_Secure>();
        Service<GooglePlugInManager>();
        Service<OneStoreIapManager>();
        Service<MyInApp>();
    }
}
