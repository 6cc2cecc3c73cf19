// Does Unity's part for the scripts of src/ and no more: builds one scene in code, as a scene file
// would hold it, puts the localization tables in Resources, runs the stand-in's frame loop and prints
// what the scene shows.
using System;
using System.IO;
using DRASALIO;
using GameCore;
using GameCore.Localization;
using GameCore.ShopSystem;
using GameCore.StatsSystem;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Root of every object that New makes; activating it once at the end wakes the whole tree in
    /// the order the objects were added.
    /// </summary>
    static GameObject scene;

    /// <summary>A new object of the scene; its components wake when the scene is loaded.</summary>
    static GameObject New(string name, GameObject parent = null)
    {
        var go = new GameObject(name);
        // The parent defaults to the scene root, so an object is nested only when a parent is
        // passed, as the car body is.
        go.transform.parent = (parent ?? scene).transform;
        return go;
    }

    static void Main()
    {
        // Each file name must be a LangCode name, as English.txt gives LangCode.English; any other
        // name makes Enum.Parse throw.
        foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", "Localization"), "*.txt"))
        {
            var lang = Path.GetFileNameWithoutExtension(file);
            // These objects sit outside the scene root, so they are not part of the tree that is
            // activated later.
            var localization = new GameObject(lang).AddComponent<Localization>();
            localization.langCode = Enum.Parse<LangCode>(lang);
            localization.asset = new TextAsset(File.ReadAllText(file));
            // Stored under Localization/<code>, so a Resources.LoadAll of Localization returns
            // every table.
            Resources.Add("Localization/" + lang, localization);
        }

        scene = new GameObject("Scene");
        // Inactive from the start, so Awake and OnEnable of what is added below wait until the
        // scene is activated; TogglePanel's Awake, for one, reads its toggles, and those are added
        // only after it.
        scene.SetActive(false);

        // Made first so that Shop.instance is set before the objects made after it wake.
        New("Shop").AddComponent<Shop>().typeApp = Shop.TypeApp.free;
        var moneyText = New("MoneyText").AddComponent<Text>();
        moneyText.gameObject.AddComponent<MoneyText>();
        var fullVersionBanner = New("FullVersionBanner");
        fullVersionBanner.AddComponent<FreePaidScript>().typeOff = Shop.TypeApp.paid;

        var player = New("Player");
        // Tagged so that CompareTag("Player") on this object's components returns true.
        player.tag = "Player";
        var playerCollider = player.AddComponent<Collider>();
        New("MyGame").AddComponent<MyGame>().player = player;
        // Made with new GameObject rather than New and kept inactive, so it runs no frame of its
        // own and serves as the template that PoolManager copies.
        var coinPrefab = new GameObject("Coin");
        coinPrefab.SetActive(false);
        var coinFx = new GameObject("CoinFx");
        coinFx.SetActive(false);
        coinPrefab.AddComponent<CoinScript>().coinFx = coinFx.transform;

        var title = New("Title").AddComponent<UILangText>();
        title.key = "title";
        var welcome = New("Welcome").AddComponent<UILangText>();
        welcome.key = "welcome";
        var dropdown = New("Language").AddComponent<Dropdown>();
        dropdown.gameObject.AddComponent<LocalizationSelector>();

        var statsManager = New("Stats").AddComponent<StatsManager>();
        statsManager.updateValues = statsManager.initOnEnable = true;
        var healthSlider = New("HealthBar").AddComponent<Slider>();
        healthSlider.gameObject.AddComponent<StatBar>().slider = healthSlider;
        var statHolder = New("StatHolder");
        var health = statHolder.AddComponent<StatData>();
        health.key = "health";
        health.current = 50;
        health.regenType = StatData.RegenType.up;
        health.bar = healthSlider.GetComponent<StatBar>();
        statsManager.stats.Add(health);

        var timerSlider = New("Timer").AddComponent<Slider>();
        var timer = timerSlider.gameObject.AddComponent<AutoDownTimer>();
        timer.slider = timerSlider;
        timer.time = 2;
        timer.actionOnStart = true;
        timer.action.AddListener(() => Debug.Log("Timer: time is up"));

        var stateManager = New("StateManager").AddComponent<StateManager>();
        foreach (var state in new[] { StateManager.States.menu, StateManager.States.game })
        {
            var panel = New(state + "Panel").AddComponent<StateMonoBehaviour>();
            panel.data.state = state;
            stateManager.panels.Add(panel);
        }
        var playButton = New("PlayButton").AddComponent<StateButton>();
        playButton.state = StateManager.States.game;

        var togglePanel = New("Controls").AddComponent<TogglePanel>();
        var inputControlManager = togglePanel.gameObject.AddComponent<InputControlManager>();
        inputControlManager.togglePanel = togglePanel;
        foreach (var name in new[] { "Joystick", "Keyboard" })
        {
            // Joystick becomes toggle 0 and Keyboard toggle 1, in loop order.
            togglePanel.toggles.Add(New(name + "Toggle").AddComponent<Toggle>());
            // Built with new rather than by AddComponent, so nothing fills its fields, and
            // onActivate must be made here before AddListener.
            var control = new InputControlManager.InputControl { name = name, gameObject = New(name), onActivate = new UnityEvent() };
            // Each foreach pass has its own control, so each listener logs its own name.
            control.onActivate.AddListener(() => Debug.Log("Input control: " + control.name));
            inputControlManager.list.Add(control);
        }

        var darkScaler = New("Dark").AddComponent<DarkScaler>();
        darkScaler.loopAtStart = true;
        darkScaler.transform.localScale = new Vector3(12, 12, 12);

        var randomSound = New("Sound").AddComponent<RandomSound>();
        randomSound.gameObject.AddComponent<AudioSource>();
        randomSound.sounds = new[] { new AudioClip { name = "jump", length = 3 }, new AudioClip { name = "hit", length = 3 } };
        New("SoundController").AddComponent<SoundController>();

        var skinChanger = New("Car").AddComponent<SkinChanger>();
        var body = New("Body", skinChanger.gameObject).AddComponent<Renderer>();
        body.materials = new Material[1];
        skinChanger.skins = new[] { new Material { name = "red" }, new Material { name = "blue" } };
        skinChanger.darkSkin = new Material { name = "dark" };
        skinChanger.checkPrefs = skinChanger.onStart = true;

        // Wakes each object in creation order, running its Awake and OnEnable before moving on to
        // the next object.
        scene.SetActive(true);
        // 2 / 0.02 gives 100 frames, so the first print shows time 2.00 s.
        FrameLoop.Run(2);
        Print("After 2 s");

        // The pool holds nothing for this prefab yet, so each call clones it; the clone starts
        // inactive and wakes when SpawnInPool activates it. The player is at the origin, so the
        // coins are 1 and 500 units from it.
        var nearCoin = PoolManager.SpawnInPool(coinPrefab.transform, new Vector3(1, 0, 0), Quaternion.identity);
        var farCoin = PoolManager.SpawnInPool(coinPrefab.transform, new Vector3(500, 0, 0), Quaternion.identity);
        randomSound.Play();
        skinChanger.Unlock();
        // 105 frames; Run rounds 2.1 / 0.02, so float error cannot drop a frame, and time reaches
        // 4.10 s.
        FrameLoop.Run(2.1f);
        Console.WriteLine($"Far coin active after 2.1 s: {farCoin.gameObject.activeSelf}");
        // Calls OnTriggerEnter with the player's collider on each behaviour of the coin that has
        // it, in place of a physics contact.
        nearCoin.gameObject.SendMessage("OnTriggerEnter", playerCollider);
        Console.WriteLine($"Near coin active after the player touched it: {nearCoin.gameObject.activeSelf}");

        playButton.Activate();
        // Index 1 is the Keyboard toggle.
        togglePanel.toggles[1].isOn = true;
        // Takes whichever of the first two options is not current, so the language changes either
        // way.
        dropdown.value = dropdown.value == 0 ? 1 : 0;
        Print("After the player's choices");

        void Print(string when)
        {
            Console.WriteLine($"--- {when} (time {Time.time:0.00} s)");
            // Newlines in the welcome text become slashes so that each print stays on one line.
            Console.WriteLine($"Language: {dropdown.options[dropdown.value].text} of {dropdown.options.Count}; title: {title.GetComponent<Text>().text}; welcome: {welcome.GetComponent<Text>().text.Replace("\n", " / ")}");
            Console.WriteLine($"Money: {moneyText.text}; full version banner shown: {fullVersionBanner.activeSelf}");
            Console.WriteLine($"Health: {health.current:0.0}, bar {healthSlider.value} of {healthSlider.maxValue}; timer slider: {timerSlider.value:0.00}");
            Console.WriteLine($"Panels: menu {stateManager.panels[0].gameObject.activeSelf}, game {stateManager.panels[1].gameObject.activeSelf}; input control: {inputControlManager.currentControl.name}");
            // clip is null until something has been played, so "none" is printed then.
            Console.WriteLine($"Dark scale: {darkScaler.transform.localScale.x:0.00}; sound: {randomSound.source.clip?.name ?? "none"} playing {randomSound.source.isPlaying}; car skin: {body.materials[0].name}");
        }
    }
}
