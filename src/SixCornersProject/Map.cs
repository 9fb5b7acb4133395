using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SixCornersProject.SixMap
{
    /// <summary>
    /// One cell of the hex board and the rules around it: its six neighbours, whether a piece style
    /// fits on it, and the merge chain. Three or more connected cells of one number merge into the
    /// cell the piece was dropped on, which goes up by one; the new number may merge again, each
    /// link raising the combo. Merging 7s makes a star (8); merging stars clears them. Only empty
    /// cells keep their collider on, so the dragged piece finds empty cells alone.
    /// </summary>
    public class Map : MonoBehaviour
    {
        public int Vertical, Horizontal;
        public Map[][] MapArray;
        public RandomHex rh;
        public tk2dSprite tk2dsp;
        public Compose ComposePrefab;
        /// <summary>The merge effect of each skin, Ex0 to Ex4, by SkinID.</summary>
        public GameObject[] Ex;
        /// <summary>The star that pops up when 7s merge.</summary>
        public GameObject Star;
        /// <summary>How many cells the last CheckFitNum for tile 0 or tile 1 would merge.</summary>
        public int FitLevel0, FitLevel1;

        // Neighbours: left, right, upper-left, upper-right, lower-left, lower-right.
        readonly Map[] around = new Map[6];
        const int Left = 0, Right = 1, UpLeft = 2, UpRight = 3, DownLeft = 4, DownRight = 5;

        int num;
        public int Num
        {
            get { return num; }
            set
            {
                int old = num;
                num = value;
                if (tk2dsp == null) tk2dsp = GetComponent<tk2dSprite>();
                tk2dsp.SetSprite(GameManager.Instance.GetSkin(), num.ToString());
                GetComponent<Collider>().enabled = num == 0;
                if (num == 7) GameEggsCtrl.instance.AddSevenList(this);
                else if (old == 7) GameEggsCtrl.instance.RemoveSevenList(this);
                if (IsClassic) BelviniaSixCornersHelp.SetInt(SaveKey, num);
            }
        }

        public bool Bo_Empty { get { return num == 0; } }

        public bool Bo_choose
        {
            set { tk2dsp.color = value ? new Color(0.6f, 0.6f, 0.6f, 1f) : Color.white; }
        }

        public Vector3 Pos { get { return transform.position; } }

        bool IsClassic { get { return MapArray == GameManager.MapArray && GameManager.SceneList.Contains(GameManager.SceneName.Classic); } }
        string SaveKey { get { return "ClassicMap" + Vertical + "_" + Horizontal; } }

        void OnEnable()
        {
            GameEventManager.ClearAll += ClearAll;
            GameEventManager.GameRestart += Clear;
            GameEventManager.GameOver += ForgetSave;
        }

        void OnDisable()
        {
            GameEventManager.ClearAll -= ClearAll;
            GameEventManager.GameRestart -= Clear;
            GameEventManager.GameOver -= ForgetSave;
        }

        /// <summary>
        /// A resumed Classic run of the same account gets its saved cells back; a new player's board
        /// stays hidden until the tutorial opens it cell by cell.
        /// </summary>
        void Start()
        {
            tk2dsp = GetComponent<tk2dSprite>();
            bool restore = IsClassic && ClassicCtrl.bo_readRecord
                && BelviniaSixCornersHelp.GetString("ClassicAccountID") == GameManager.LocalAccountID;
            Num = restore ? BelviniaSixCornersHelp.GetInt(SaveKey, 0) : 0;
            if (IsClassic && GameManager.isNew)
            {
                GetComponent<Collider>().enabled = false;
                tk2dsp.GetComponent<Renderer>().enabled = false;
            }
        }

        void ClearAll()
        {
            Destroy(gameObject);
        }

        void ForgetSave()
        {
            if (IsClassic) BelviniaSixCornersHelp.DeleteKey(SaveKey);
        }

        public void Clear()
        {
            Bo_choose = false;
            Num = 0;
        }

        /// <summary>
        /// Links the neighbours built before this cell (same row to the left, the row above), both
        /// ways, so the cells built later link back to it.
        /// </summary>
        public void SetArround()
        {
            int upper = Vertical < GameManager.Length ? Horizontal - 1 : Horizontal;
            Link(Left, Cell(Vertical, Horizontal - 1), Right);
            Link(UpLeft, Cell(Vertical - 1, upper), DownRight);
            Link(UpRight, Cell(Vertical - 1, upper + 1), DownLeft);
        }

        Map Cell(int v, int h)
        {
            if (v < 0 || v >= MapArray.Length || MapArray[v] == null || h < 0 || h >= MapArray[v].Length) return null;
            return MapArray[v][h];
        }

        void Link(int side, Map other, int back)
        {
            if (other == null) return;
            around[side] = other;
            other.around[back] = this;
        }

        /// <summary>The cell the partner tile takes: dir 1 for tile 0's partner, -1 for tile 1's.</summary>
        Map Partner(int style, int dir)
        {
            switch (style)
            {
                case 1: return around[dir > 0 ? Right : Left];
                case 2: return around[dir > 0 ? DownRight : UpLeft];
                case 3: return around[dir > 0 ? UpRight : DownLeft];
                default: return null;
            }
        }

        /// <summary>
        /// Whether a piece of the style can lie here: this cell empty and, for a pair, the partner
        /// cell on that side (dir 1 or -1) or on either side (dir 0) empty.
        /// </summary>
        public bool FitStyle(int style, int dir = 0)
        {
            if (!Bo_Empty) return false;
            if (style == 0) return true;
            if (dir == 0) return FitStyle(style, 1) || FitStyle(style, -1);
            Map partner = Partner(style, dir);
            return partner != null && partner.Bo_Empty;
        }

        /// <summary>Adds each style that fits with its first tile here, once.</summary>
        public void CheckEmpty(RandomHex rh)
        {
            for (int style = 0; style < 4; style++)
            {
                if (FitStyle(style, 1) && !rh.AllowStyle.Contains(style)) rh.AllowStyle.Add(style);
            }
        }

        /// <summary>
        /// Tile hexIdx (number num) of a piece of the style dropped here: the cells it would join
        /// (extra counts a partner of the same number). Three or more would merge: a good cell, its
        /// FitLevel the size of the group; two would leave a pair for the rival: a bad cell.
        /// </summary>
        public void CheckFitNum(int num, int style, int hexIdx, List<Map> good, List<Map> bad, int extra = 0)
        {
            if (!FitStyle(style)) return;
            int count = Group(num).Count + extra;
            if (hexIdx == 0) FitLevel0 = count; else FitLevel1 = count;
            if (count >= 3) { if (!good.Contains(this)) good.Add(this); }
            else if (count == 2 && !bad.Contains(this)) bad.Add(this);
        }

        /// <summary>This cell and the cells of the number connected to it.</summary>
        List<Map> Group(int number)
        {
            var group = new List<Map> { this };
            for (int i = 0; i < group.Count; i++)
            {
                foreach (Map m in group[i].around)
                {
                    if (m != null && m.num == number && number > 0 && !group.Contains(m)) group.Add(m);
                }
            }
            return group;
        }

        /// <summary>
        /// The merge chain from the cell a tile h was dropped on; h reads as checked only once the
        /// chain has ended, which the piece waits for before the next one appears.
        /// </summary>
        public void CheckAround(Map m, Hexagon h)
        {
            h.bo_checkover = false;
            m.StartCoroutine(m.Chain(h));
        }

        IEnumerator Chain(Hexagon h)
        {
            // The other tile of the piece lands in the same frame; merge once both are down.
            yield return null;
            int combo = 0;
            while (num > 0)
            {
                List<Map> group = Group(num);
                if (group.Count < 3) break;
                combo++;
                int merged = num;
                MusicCtrl.Instance.PlayExplode();
                GameEggsCtrl.instance.Compose(merged, group.Count);
                foreach (Map cell in group)
                {
                    if (cell == this) continue;
                    Fly(cell, merged, combo, h.rh.bo_Opponent);
                    cell.Clear();
                }
                if (combo >= 2) ShowCombo(combo);
                yield return new WaitForSeconds(0.3f);
                if (merged >= 8)
                {
                    Clear();
                    break;
                }
                Num = merged + 1;
                if (Num == 8)
                {
                    GameManager.CurrentStarNum++;
                    if (Star != null) Instantiate(Star, transform.position, Quaternion.identity);
                }
                if (Num > GameManager.MaxNum) GameManager.MaxNum = Num;
                yield return new WaitForSeconds(0.1f);
            }
            h.bo_checkover = true;
        }

        /// <summary>A merged cell's points fly from it to this cell, with the skin's effect where it was.</summary>
        void Fly(Map from, int merged, int combo, bool opponent)
        {
            Compose c = Instantiate(ComposePrefab, from.transform.position, Quaternion.identity);
            c.transform.localScale = from.transform.lossyScale;
            c.bo_Opponent = opponent;
            c.Set(transform.position, merged, combo);
            if (Ex != null && GameManager.SkinID < Ex.Length) Instantiate(Ex[GameManager.SkinID], from.transform.position, Quaternion.identity);
        }

        void ShowCombo(int combo)
        {
            GameObject go = Instantiate(Resources.Load(BelviniaSixCornersHelp.ResourcesName + "AddScore"), transform.position, Quaternion.identity) as GameObject;
            go.transform.localScale = transform.lossyScale;
            go.GetComponent<AddScore>().SetCombo(combo);
        }
    }
}
