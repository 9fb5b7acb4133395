using UnityEngine;

namespace SixCornersProject.SixMap
{
    /// <summary>A cell of the board copy drawn for sharing: it shows the number of its board cell.</summary>
    public class Map_share : MonoBehaviour
    {
        public int Num
        {
            set { GetComponent<tk2dSprite>().SetSprite(GameManager.Instance.GetSkin(), value.ToString()); }
        }
    }
}
