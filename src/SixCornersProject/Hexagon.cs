/*
 * Represents one draggable piece of a RandomHex. Every frame, the piece raycasts along +z from its
 * position to find the board cell beneath it and updates rh.chooseMap, a selection shared by all
 * the pieces of that RandomHex. When the set is complete, it marks the cells as chosen.
 * CheckTarget later writes the piece's number into the last cell hit.
 */
using UnityEngine;
using SixCornersProject.SixMap;

namespace SixCornersProject
{
    public class Hexagon : MonoBehaviour
    {
        tk2dSprite tk2dsp;
        public RandomHex rh;
        public int num;
        public int Num
        {
            set
            {
                num = value;
                if (tk2dsp == null)
                {
                    // Fetched lazily, because Num can be set before OnEnable has cached the
                    // sprite.
                    tk2dsp = GetComponent<tk2dSprite>();
                }

                tk2dsp.SetSprite(num.ToString());
            }
            get { return num; }
        }
        void OnEnable()
        {
            tk2dsp = GetComponent<tk2dSprite>();
            SetSkin();
        }

        // Update is called once per frame
        void Update()
        {
            ChooseTarget();
            // Holds the piece upright whenever a rotation creeps in.
            if (transform.eulerAngles.z != 0)
            {
                DateSetting.SetEulerAnglesZ(transform, 0);
            }
        }

        void SetSkin()
        {
            // Picks the sprite named after Num from the skin collection currently active in
            // GameManager.
            tk2dsp.SetSprite(GameManager.Instance.GetSkin(), Num.ToString());
        }

        RaycastHit hit;


        void ChooseTarget()
        {
            if (Physics.Raycast(transform.position, new Vector3(0, 0, 1), out hit, 5f) && hit.collider.CompareTag("Hexagon"))
            {
                if (rh.chooseMap.Contains(hit.collider.GetComponent<Map>()))
                {
                    // A cell that is already listed counts only once the list holds one cell per
                    // piece (CurrentNum). At that point every listed cell is highlighted.
                    if (rh.chooseMap.Count == rh.CurrentNum)
                    {
                        foreach (Map map in rh.chooseMap)
                        {
                            map.Bo_choose = true;
                        }
                    }

                }
                else
                {
                    // A new cell arriving when the list is already full starts a new selection:
                    // the old cells are un-highlighted and the list is cleared.
                    if (rh.chooseMap.Count == rh.CurrentNum)
                    {
                        foreach (Map map in rh.chooseMap)
                        {
                            map.Bo_choose = false;
                        }
                        rh.chooseMap.Clear();
                    }

                    rh.chooseMap.Add(hit.collider.GetComponent<Map>());


                }
            }
            else
            {
                // A miss by any single piece clears the shared selection for every piece of this
                // RandomHex.
                if (rh.chooseMap.Count > 0)
                {
                    foreach (Map map in rh.chooseMap)
                    {
                        map.Bo_choose = false;
                    }
                    rh.chooseMap.Clear();
                }
            }
        }

        public bool bo_Compose;
        public bool bo_checkover;
        public void CheckTarget()
        {

            // Uses the hit left by the last ChooseTarget, so it needs a successful raycast in an
            // earlier frame. The collider must carry a Map component.
            if (hit.collider != null && gameObject.activeSelf)
            {
                Map mn = hit.collider.GetComponent<Map>();
                mn.Num = Num;
                if (bo_Compose)
                {
                    mn.CheckAround(mn, this);
                }
            }
        }
    }
}
