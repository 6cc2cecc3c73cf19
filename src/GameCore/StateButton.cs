/*
 * Activate hands the inspector-chosen state to ChangeState on the shared StateManager instance.
 */
using GameCore;

namespace GameCore
{
    public class StateButton : UnityEngine.MonoBehaviour
    {
        public StateManager.States state;

        public void Activate()
        {
            StateManager.instance.ChangeState(state);
        }
    }
}
