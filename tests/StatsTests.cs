/*
 * Checks StatData clamping, regeneration and value-triggered actions, and StatsManager ticking,
 * lookup and saving. The Stat helper gives each stat a key and a StatBar whose Slider mirrors the
 * stat's current value. The tests expect a range of 0 to 100 unless set otherwise, and a stat is
 * filled to its maximum by Init(true).
 */
using GameCore.StatsSystem;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using static GameCore.StatsSystem.StatData.ActionOnValue;

public class StatsTests : SceneTest
{
    /// <summary>A stat with a bar.</summary>
    private static StatData Stat(string key = "hp")
    {
        var stat = new GameObject().AddComponent<StatData>();
        stat.key = key;
        var slider = new GameObject().AddComponent<Slider>();
        stat.bar = slider.gameObject.AddComponent<StatBar>();
        stat.bar.slider = slider;
        return stat;
    }

    [Fact]
    public void StatClampsEveryWriteShowsItOnItsBarAndRegenerates()
    {
        var stat = Stat();
        var slider = stat.bar.slider;
        // 150 is clamped to 100 and -5 to 0, and the second write must reach the slider too.
        stat.current = 150;
        Assert.Equal(100, stat.current);
        stat.current = -5;
        Assert.Equal(0, slider.value);
        stat.Init(true);
        Assert.Equal(100, slider.maxValue);
        Assert.Equal(100, slider.value);

        // Up regen at full stays at 100. One down tick lowers 100 to 99.94.
        stat.regenType = StatData.RegenType.up;
        stat.UpdateStat();
        Assert.Equal(100, stat.current);
        stat.regenType = StatData.RegenType.down;
        stat.UpdateStat();
        Assert.Equal(99.94, stat.current, 0.001);
        // With the condition true, one tick raises 99.94 back to the cap of 100.
        stat.regenType = StatData.RegenType.condition;
        stat.regenCondition = true;
        stat.UpdateStat();
        Assert.Equal(100, stat.current, 0.001);
        // The test expects Init() to take the regen condition from startCondition, so the next
        // tick drains to 99.94 again.
        stat.startCondition = false;
        stat.Init();
        stat.UpdateStat();
        Assert.Equal(99.94, stat.current, 0.001);
        // Init(true) must still fill the stat when it has no bar.
        stat.bar = null;
        stat.Init(true);
        Assert.Equal(100, stat.current);
    }

    /// <summary>
    /// Each row gives the action type, the comparison, a threshold, a value that meets the test and
    /// a value that fails it. For example, min with equality at 10 holds at 10 and fails at 11.
    /// </summary>
    [Theory]
    [InlineData(TypeAction.zero, TypeCompare.equality, 0, 0, 1)]
    [InlineData(TypeAction.min, TypeCompare.equality, 10, 10, 11)]
    [InlineData(TypeAction.max, TypeCompare.equality, 90, 90, 89)]
    [InlineData(TypeAction.value, TypeCompare.equality, 50, 50, 51)]
    [InlineData(TypeAction.value, TypeCompare.less, 50, 49, 51)]
    [InlineData(TypeAction.value, TypeCompare.more, 50, 51, 49)]
    public void ActionOnValueFiresAfterInitWhenItsTestHolds(TypeAction type, TypeCompare compare, float threshold, float holds, float fails)
    {
        var stat = Stat();
        var action = new StatData.ActionOnValue
        {
            typeAction = type, typeCompare = compare, valueMin = threshold, valueMax = threshold, valueValue = threshold, action = new UnityEvent()
        };
        int fired = 0;
        action.action.AddListener(() => fired++);
        stat.actionsOnValue.Add(action);
        stat.useActionsOnValue = true;

        // A write before Init must not fire. After Init, only the write that meets the test fires,
        // exactly once.
        stat.current = holds;
        Assert.Equal(0, fired);
        stat.Init();
        stat.current = fails;
        Assert.Equal(0, fired);
        stat.current = holds;
        Assert.Equal(1, fired);
    }

    [Fact]
    public void StatsManagerTicksChangesLooksUpAndRestoresSavedStats()
    {
        var manager = new GameObject().AddComponent<StatsManager>();
        manager.stats.Add(Stat("hp"));
        manager.stats.Add(Stat("mana"));
        // Only hp regenerates. Init(true) fills both stats to 100, Remove lowers hp to 70, and Add
        // on a full mana stays at 100.
        manager.stats[0].regenType = StatData.RegenType.up;
        manager.Init(true);
        manager.Remove(0, 30);
        manager.Add(1, 5);
        // With updateValues off, a second of frames leaves hp at 70. With it on, one second raises
        // hp to about 81.
        FrameLoop.Run(1);
        Assert.Equal(70, manager.GetValue("hp"));
        manager.updateValues = true;
        FrameLoop.Run(1);
        Assert.Equal(81, manager.GetValue("hp"), 0.01);
        Assert.Equal(100, manager.GetValue("mana"));
        // An unknown key yields -1 from GetValue and false from SetValue.
        Assert.Equal(-1, manager.GetValue("none"));
        Assert.True(manager.SetValue("mana", 20));
        Assert.False(manager.SetValue("none", 20));
        Assert.Same(manager.stats[1], manager.GetStatData("mana"));
        manager.SaveStats("saved");

        var restored = new GameObject().AddComponent<StatsManager>();
        // The stats are added in reversed order, so the values restored from saved must be matched
        // by key and not by position.
        restored.stats.Add(Stat("mana"));
        restored.stats.Add(Stat("hp"));
        restored.LoadStats("saved");
        Assert.Equal(20, restored.GetValue("mana"));
        Assert.Equal(81, restored.GetValue("hp"), 0.01);
    }
}
