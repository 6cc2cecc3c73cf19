/*
 * Gives the shop a Text to show money in, falling back to a Text on this GameObject; it registers
 * nothing when neither is found.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.ShopSystem
{
    public class MoneyText : MonoBehaviour
    {
        public Text text;

        void Awake()
        {
            if (text == null)
            {
                text = GetComponent<Text>();
            }

            if (text != null)
            {
                Shop.RegisterMoneyText(text);
            }
        }
    }
}
