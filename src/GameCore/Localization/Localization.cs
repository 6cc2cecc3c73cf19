/*
 * A component that pairs a language code with the text asset holding its translations.
 */
using UnityEngine;

namespace GameCore.Localization
{
    public class Localization : MonoBehaviour
    {
        public LangCode langCode;
        public TextAsset asset;
    }
}
