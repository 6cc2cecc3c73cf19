using System.Linq;
using GameCore;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class BehaviourTests : SceneTest
{
    /// <summary>
    /// With time set to 2, the test expects both bars at about 0.5 after 2 s and the action not yet
    /// run. By 3.1 s it expects the slider at 0 and the action run once. ResetTimer must refill
    /// both bars to 1 at once.
    /// </summary>
    [Fact]
    public void AutoDownTimerDrainsAfterDelayThenActsStopsAndResets()
    {
        var go = Inactive();
        var timer = go.AddComponent<AutoDownTimer>();
        timer.slider = go.AddComponent<Slider>();
        timer.image = go.AddComponent<Image>();
        timer.time = 2;
        timer.actionOnStart = true;
        int enabled = 0, done = 0;
        timer.actionOnEnable.AddListener(() => enabled++);
        timer.action.AddListener(() => done++);

        // Activation raises actionOnEnable exactly once, and actionOnStart lets the drain begin
        // without a call to Action.
        go.SetActive(true);
        FrameLoop.Run(2);
        Assert.Equal(1, enabled);
        Assert.Equal(0.5, timer.slider.value, 0.03);
        Assert.Equal(0.5, timer.image.fillAmount, 0.03);
        FrameLoop.Run(1.1f);
        Assert.Equal(0, timer.slider.value);
        Assert.Equal(1, done);

        timer.ResetTimer();
        Assert.Equal(1, timer.slider.value);
        Assert.Equal(1, timer.image.fillAmount);
        // Action, 2 s, Action again, 2 s, then Stop and 2 more s must still leave the bar near 0.5
        // with no second action. So the test expects a repeated Action to start the drain over and
        // Stop to freeze it.
        timer.Action();
        FrameLoop.Run(2);
        timer.Action();
        FrameLoop.Run(2);
        timer.Stop();
        FrameLoop.Run(2);
        Assert.Equal(0.5, timer.slider.value, 0.03);
        Assert.Equal(1, done);
    }

    [Fact]
    public void DarkScalerLoopsAtStartAndScalesToClampedLevels()
    {
        var go = Inactive();
        var looping = go.AddComponent<DarkScaler>();
        looping.loopAtStart = true;
        // From a scale of 12 the looping scaler is expected near 14.4 (12 × 1.2) after 1.04 s and
        // back near 12 one second later.
        go.transform.localScale = new Vector3(12, 12, 12);
        go.SetActive(true);
        FrameLoop.Run(1.04f);
        Assert.Equal(14.4, go.transform.localScale.x, 0.05);
        FrameLoop.Run(1);
        Assert.Equal(12, go.transform.localScale.x, 0.05);

        var scaler = new GameObject().AddComponent<DarkScaler>();
        // Press reaches the editor-button methods by reflection. Level 7, with false as the second
        // argument, must set z to 20 at once.
        Press(scaler, "SetLevelScale", 7, false);
        Assert.Equal(20, scaler.transform.localScale.z);
        // Set0 leaves z at 20 on the call and reaches 0 only after about a second of frames.
        Press(scaler, "Set0");
        Assert.Equal(20, scaler.transform.localScale.z);
        FrameLoop.Run(1.1f);
        Assert.Equal(0, scaler.transform.localScale.z);
        // SetBase must give 12 even though this object never had that scale. SetLast must return
        // to 20, the level set before Set0.
        Press(scaler, "SetBase");
        FrameLoop.Run(1.1f);
        Assert.Equal(12, scaler.transform.localScale.z);
        Press(scaler, "SetLast");
        FrameLoop.Run(1.1f);
        Assert.Equal(20, scaler.transform.localScale.z);
    }

    [Fact]
    public void RandomSoundPlaysChosenOrRandomClipAndIgnoresPlayWhilePlaying()
    {
        var go = Inactive();
        var source = go.AddComponent<AudioSource>();
        var sound = go.AddComponent<RandomSound>();
        // Each clip lasts 1 s, so 1.1 s of frames lets the first playback end.
        sound.sounds = new[] { new AudioClip { length = 1 }, new AudioClip { length = 1 } };
        go.SetActive(true);

        sound.Play(1);
        Assert.Same(sound.sounds[1], source.clip);
        // A Play call made while the source is still playing must be ignored, so clip 1 stays.
        sound.Play(0);
        Assert.Same(sound.sounds[1], source.clip);
        FrameLoop.Run(1.1f);
        Assert.False(source.isPlaying);
        // Play with no index picks one of the clips, and GetAudio with no index must also return a
        // member of sounds.
        sound.Play();
        Assert.True(source.isPlaying);
        Assert.Contains(source.clip, sound.sounds);
        Assert.Same(sound.sounds[0], sound.GetAudio(0));
        Assert.Contains(sound.GetAudio(), sound.sounds);
    }

    [Fact]
    public void SkinChangerShowsSkinOrDarkWhenLockedAndPicksRandomAtStart()
    {
        var car = Inactive("Car");
        var body = new GameObject("Body");
        // The renderer sits on a child object, so SkinChanger has to find it below the car.
        // idMaterial 1 selects the second material slot.
        body.transform.parent = car.transform;
        var renderer = body.AddComponent<Renderer>();
        renderer.materials = new Material[2];
        var skin = car.AddComponent<SkinChanger>();
        skin.idMaterial = 1;
        skin.skins = new[] { new Material(), new Material() };
        skin.darkSkin = new Material();
        skin.currentSkin = 1;

        skin.SetSkin();
        Assert.Same(skin.skins[1], renderer.materials[1]);
        // With checkPrefs on and skin 1 not unlocked in PlayerPrefs, the locked darkSkin is shown
        // instead.
        skin.checkPrefs = true;
        skin.SetSkin();
        Assert.Same(skin.darkSkin, renderer.materials[1]);
        skin.Unlock();
        Assert.Same(skin.skins[1], renderer.materials[1]);
        // Unlock is expected to store 1 under the key skin1 for currentSkin 1. Lock must bring
        // back darkSkin.
        Assert.Equal(1, PlayerPrefs.GetInt("skin1"));
        skin.Lock();
        Assert.Same(skin.darkSkin, renderer.materials[1]);

        skin.checkPrefs = false;
        skin.onStart = skin.useRandom = true;
        // 99 is out of range, so the assertion proves that Start replaced it with a random index 0
        // or 1 and applied that skin.
        skin.currentSkin = 99;
        car.SetActive(true);
        FrameLoop.Step();
        Assert.InRange(skin.currentSkin, 0, 1);
        Assert.Same(skin.skins[skin.currentSkin], renderer.materials[1]);
    }

    [Fact]
    public void StateButtonShowsOnlyThePanelsOfItsState()
    {
        var scene = Inactive();
        var manager = scene.AddComponent<StateManager>();
        // Panels are added in the order menu, game, which the Select arrays below follow.
        foreach (var state in new[] { StateManager.States.menu, StateManager.States.game })
        {
            var panel = new GameObject().AddComponent<StateMonoBehaviour>();
            panel.data.state = state;
            manager.panels.Add(panel);
        }
        var toGame = scene.AddComponent<StateButton>();
        toGame.state = StateManager.States.game;
        // The state is left at its default, which the test expects to show only the menu panel.
        var toMenu = scene.AddComponent<StateButton>();
        scene.SetActive(true);

        toGame.Activate();
        Assert.Equal(new[] { false, true }, manager.panels.Select(panel => panel.gameObject.activeSelf));
        toMenu.Activate();
        Assert.Equal(new[] { true, false }, manager.panels.Select(panel => panel.gameObject.activeSelf));
    }

    [Fact]
    public void InputControlChoiceLeavesOneControlActiveAndLastsToTheNextStart()
    {
        int activations = 0;
        // Clears the scene but keeps PlayerPrefs, so a second call acts like a new start of the
        // game with the saved choice still present.
        InputControlManager Load()
        {
            FrameLoop.Clear();
            var go = Inactive();
            var panel = go.AddComponent<TogglePanel>();
            var manager = go.AddComponent<InputControlManager>();
            manager.togglePanel = panel;
            for (int i = 0; i < 2; i++)
            {
                panel.toggles.Add(new GameObject().AddComponent<Toggle>());
                var control = new InputControlManager.InputControl { gameObject = Inactive(), onActivate = new UnityEvent() };
                control.onActivate.AddListener(() => activations++);
                manager.list.Add(control);
            }
            go.SetActive(true);
            FrameLoop.Step();
            return manager;
        }

        var first = Load();
        // Before any choice is made, the first control is active.
        Assert.Equal(new[] { true, false }, first.list.Select(control => control.gameObject.activeSelf));
        // Switching toggle 1 on must switch toggle 0 off and swap the active control. It raises
        // onActivate a second time, after the one raised at start, and saves index 1 under
        // inputControls.
        first.togglePanel.toggles[1].isOn = true;
        Assert.Equal(new[] { false, true }, first.list.Select(control => control.gameObject.activeSelf));
        Assert.False(first.togglePanel.toggles[0].isOn);
        Assert.Equal(2, activations);
        Assert.Equal(1, PlayerPrefs.GetInt("inputControls"));

        var next = Load();
        Assert.Same(next.list[1], next.currentControl);
        Assert.True(next.list[1].gameObject.activeSelf);
        Assert.True(next.togglePanel.toggles[1].isOn);
    }
}
