using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A set of toggles of which one is on; choosing one raises onSelect with its index.
/// </summary>
public class TogglePanel : MonoBehaviour
{
    public List<Toggle> toggles;
    public Action<int> onSelect;

    private int selected = -1;

    void Awake()
    {
        for (int i = 0; i < toggles.Count; i++)
        {
            int id = i;
            toggles[i].onValueChanged.AddListener(isOn =>
            {
                // Set turns this toggle on itself, so only a choice from outside calls it.
                if (isOn && id != selected)
                {
                    Set(id);
                }
            });
        }
    }

    public void Set(int id)
    {
        selected = id;
        for (int i = 0; i < toggles.Count; i++)
        {
            toggles[i].isOn = i == id;
        }

        onSelect?.Invoke(id);
    }
}
