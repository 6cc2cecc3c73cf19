/*
 * Shows the translation of a key on the attached Text and refreshes it whenever the language
 * changes. Awake sets the text at once from the current language; Start subscribes to the static
 * OnChangedLanguage event and OnDestroy unsubscribes, so the static event holds no reference to
 * destroyed components.
 */
using UnityEngine;
using UnityEngine.UI;
 
namespace GameCore.Localization
{
    [RequireComponent(typeof(UnityEngine.UI.Text))]
    public class UILangText : MonoBehaviour
    {
        public string key;
 
        private Text text;
 
        void Awake()
        {
            if (text == null)
            {
                text = GetComponent<Text>();
            }
            SetLocalizedText(Localizer.instance.Language);
        }
 
        void Start()
        {
            Localizer.OnChangedLanguage += SetLocalizedText;
        }
 
        void OnDestroy()
        {
            Localizer.OnChangedLanguage -= SetLocalizedText;
        }
 
        /// <summary>
        /// The code argument is not used; the text always comes from the Localizer's current table.
        /// </summary>
        void SetLocalizedText(LangCode code)
        {
            if (!string.IsNullOrEmpty(key))
            {
                text.text = Localizer.instance.GetText(key);
            }
            else
            {
                Debug.LogWarning("Key in the UILangText component on " + gameObject.name + " is null or empty");
            }
        }
    }
}
