/*
 * Hides this GameObject in Awake when the shop's app type equals typeOff.
 */
using UnityEngine;

namespace GameCore.ShopSystem
{
    public class FreePaidScript : MonoBehaviour
    {
        /// <summary>
        /// With the default of paid, the object stays visible only in builds whose type is not
        /// paid.
        /// </summary>
        public Shop.TypeApp typeOff = Shop.TypeApp.paid;
        void Awake()
        {
            if (Shop.instance.typeApp == typeOff)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
