using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.ShopSystem
{
    /// <summary>
    /// Holds the edition of this build and the money, which is kept in PlayerPrefs under "money"
    /// and shown on every registered text.
    /// </summary>
    public class Shop : MonoBehaviour
    {
        private const string moneyPref = "money";

        public enum TypeApp
        {
            free,
            paid
        }

        public static Shop instance;
        public TypeApp typeApp;

        private static readonly List<Text> moneyTexts = new List<Text>();

        public static int money => PlayerPrefs.GetInt(moneyPref, 0);

        void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// Writes PlayerPrefs to disk only when save is true.
        /// </summary>
        public static void AddMoney(int count, bool save)
        {
            PlayerPrefs.SetInt(moneyPref, money + count);
            if (save)
            {
                PlayerPrefs.Save();
            }

            foreach (var text in moneyTexts)
            {
                ShowMoney(text);
            }
        }

        public static void RegisterMoneyText(Text text)
        {
            moneyTexts.Add(text);
            ShowMoney(text);
        }

        private static void ShowMoney(Text text)
        {
            if (text)
            {
                text.text = money.ToString();
            }
        }
    }
}
