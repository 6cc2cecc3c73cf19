/*
 * Component that only carries a StateManager.State value for other code to read.
 */
using UnityEngine;

namespace GameCore
{
    public class StateMonoBehaviour : MonoBehaviour
    {
        public StateManager.State data;
    }

}
