/*
 * Switches between several input control schemes and remembers the choice. The toggle panel's
 * onSelect calls Activate, which saves the index in PlayerPrefs, turns the previous scheme off and
 * the chosen one on. Start passes the saved index back to the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class InputControlManager : MonoBehaviour
{
    public List<InputControl> list;
    public InputControl currentControl;

    public TogglePanel togglePanel;

    public int inputControls
    {
        get
        {
            // Defaults to 0, the first scheme in list, when nothing has been saved.
            return PlayerPrefs.GetInt("inputControls", 0);
        }
        set
        {
            PlayerPrefs.SetInt("inputControls", value);
            PlayerPrefs.Save();
        }
    }

    private void Awake()
    {
        if (togglePanel)
        {
            // Subscribed in Awake so the handler is already attached when Start calls Set.
            togglePanel.onSelect += Activate;
        }
    }

    private void Start()
    {
        if (togglePanel)
        {
            togglePanel.Set(inputControls);
        }
    }

    private void OnDestroy()
    {
        if (togglePanel)
        {
            togglePanel.onSelect -= Activate;
        }
    }

    public void Activate(int id)
    {
        inputControls = id;

        if (currentControl != null)
        {
            currentControl.DeActivate();
        }

        // id indexes list directly; a value outside its range makes the indexer throw after the
        // new id has already been saved.
        currentControl = list[id];
        currentControl.Activate();
    }

    [Serializable]
    public class InputControl
    {
        public string name;
        public GameObject gameObject;
        public UnityEvent onActivate;

        public void Activate()
        {
            if (gameObject)
            {
                gameObject.SetActive(true);
            }

            if (onActivate != null)
            {
                onActivate.Invoke();
            }
        }

        /// <summary>
        /// Only hides the object; onActivate has no counterpart here.
        /// </summary>
        public void DeActivate()
        {
            if (gameObject)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
