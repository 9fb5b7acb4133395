/*
 * Holds one skin's index, price and lock state; IsLocked stays writable so shop tiles can flip it
 * after a purchase or redemption.
 */
using UnityEngine;
namespace SpinJump
{
    /// <summary>
    /// 皮肤信息
    /// </summary>
    public class SkinInfo
    {
        /// <summary>
        /// Index also names the skin's sprite and its PlayerPrefs unlock key.
        /// </summary>
        public SkinInfo(int index,int price,bool isLock)
        {
            Index = index;
            Price = price;
            IsLocked = isLock;
        }
        private int _index;

        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }
        private int _price;

        public int Price
        {
            get { return _price; }
            set { _price = value; }
        }
        private bool _isLocked;

        public bool IsLocked
        {
            get { return _isLocked; }
            set { _isLocked = value; }
        }
    }
}
