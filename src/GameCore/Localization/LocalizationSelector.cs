/*
 * Fills a UI dropdown with every language name, shows the current language, and switches the
 * game's language through the shared Localizer when the player picks an option.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Localization
{
    public class LocalizationSelector : MonoBehaviour
    {
        private Dropdown dropdown;
 
        void Start()
        {
            if (dropdown == null)
            {
                dropdown = GetComponent<Dropdown>();
            }

            var langs = Enum.GetNames(typeof(LangCode));
            dropdown.options.Clear();
            foreach (var item in langs)
            {
                dropdown.options.Add(new Dropdown.OptionData(item));
            }           
            
            dropdown.onValueChanged.AddListener(ChangeValue);

            // Set after the listener is attached, so a value different from the dropdown's current
            // one fires ChangeValue and reloads that language; the cast relies on the option order
            // from Enum.GetNames matching the enum's numeric values.
            dropdown.value = (int)Localizer.instance.Language;
        }

        public void ChangeValue(int i)
        {
            // The option index is cast straight to LangCode, e.g. index 1 becomes the enum member
            // whose value is 1.
            Localizer.instance.SetLang((LangCode)i);
        }
    }
}
