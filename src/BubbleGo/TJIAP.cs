/*
 * Gives each store product a price and a product id. The id is the enum member's name.
 */
namespace BubbleGo
{
    /// <summary>
    /// The game's store catalogue: its products, their prices and product ids.
    /// </summary>
    public static class TJIAP
    {
        public enum PurchaseType
        {
            豪华礼包,
            超级礼包,
            泡泡礼包,
            每日礼包,
            _5个震荡消除,
            _5个更换弹夹,
            _5个炸弹消除,
            _5个引导线,
            _5个超级旋风,
            新手礼包,
            _1个超级旋风,
        }

        /// <summary>
        /// Four types have their own price. Every other type, such as 每日礼包, falls through to 3.
        /// </summary>
        public static float GetPrice(PurchaseType type)
        {
            switch (type)
            {
                case PurchaseType.豪华礼包:
                    return 25f;
                case PurchaseType.超级礼包:
                    return 12f;
                case PurchaseType.泡泡礼包:
                    return 8f;
                case PurchaseType._1个超级旋风:
                    return 1f;
                default:
                    return 3f;
            }
        }

        /// <summary>
        /// ToString returns the member's name, including any leading underscore. Renaming a member
        /// changes its product id.
        /// </summary>
        public static string GetPID(PurchaseType type)
        {
            return type.ToString();
        }
    }
}
