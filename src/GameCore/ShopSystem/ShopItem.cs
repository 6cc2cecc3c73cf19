using System;

namespace GameCore.ShopSystem
{
    /// <summary>
    /// An entry of ScriptableShopItemList.data.
    /// </summary>
    [Serializable]
    public class ShopItem
    {
    }
}
