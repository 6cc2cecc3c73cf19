using UnityEngine;
using UnityEngine.UI;

namespace GameCore.StatsSystem
{
    /// <summary>
    /// Shows a stat on a UI Slider.
    /// </summary>
    public class StatBar : MonoBehaviour
    {
        public Slider slider;

        public void SetMax(int max)
        {
            slider.maxValue = max;
        }

        public void SetCurrent(int current)
        {
            slider.value = current;
        }
    }
}
