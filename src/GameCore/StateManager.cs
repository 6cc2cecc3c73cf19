using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameCore
{
    /// <summary>
    /// Shows the panels of the current state and hides the others.
    /// </summary>
    public class StateManager : MonoBehaviour
    {
        public static StateManager instance;

        public enum States
        {
            menu,
            game,
            pause
        }

        /// <summary>
        /// The state that a GameObject belongs to.
        /// </summary>
        [Serializable]
        public class State
        {
            public States state;
        }

        public List<StateMonoBehaviour> panels;

        void Awake()
        {
            instance = this;
        }

        public void ChangeState(States state)
        {
            foreach (var panel in panels)
            {
                panel.gameObject.SetActive(panel.data.state == state);
            }
        }
    }
}
