using System.Collections.Generic;
using UnityEngine;

namespace Turkey
{
    /// <summary>
    /// The board engine: makes the bricks of a row on GameData.boardMatrix (int[10,8] of brick ids;
    /// id % 4 is the width, 0 meaning 4) and in the scene, one object per brick named by its id.
    /// </summary>
    public class gameEngine
    {
        /// <summary>The skin's brick prefabs by colour id, then by width - 1.</summary>
        public List<List<Transform>> brickList
        {
            get { return SingletonManager.Instance.SkinManager.GetCurrentSkin().GetColoredBrickList(); }
        }

        /// <summary>
        /// Fills board row rowNo from a level's row: each value is the width of a brick starting at
        /// that column (the cells it covers are skipped), 0 an empty cell. The brick's kind and colour
        /// come from the level's brick set.
        /// </summary>
        public void CreateRow(string[] indexValues, int rowNo)
        {
            for (int j = 0; j < indexValues.Length && j < Constants.boardWidth; j++)
            {
                int width = int.Parse(indexValues[j].Trim());
                if (width <= 0) continue;
                Brick brick = PickBrick(width);
                CreateBrick(rowNo, j, width, brick.BrickType, brick.ColorId);
                j += width - 1;
            }
        }

        /// <summary>
        /// Makes a new random row at row 0 from the level's brick set: bricks of random widths left
        /// to right around one empty cell, so that the row is not full when it comes in.
        /// </summary>
        public void CreateRandomRow()
        {
            int gap = Random.Range(0, Constants.boardWidth);
            int j = 0;
            while (j < Constants.boardWidth)
            {
                if (j == gap) { j++; continue; }
                int end = j < gap ? gap : Constants.boardWidth;
                int width = Random.Range(1, Mathf.Min(4, end - j) + 1);
                Brick brick = PickBrick(width);
                CreateBrick(0, j, width, brick.BrickType, brick.ColorId);
                j += width;
            }
        }

        /// <summary>A brick of the level's weighted brick set with the width, or any one.</summary>
        Brick PickBrick(int width)
        {
            List<Brick> set = GameData.SingleInstance.CurrentLevelBrickSet.FindAll(b => b.BrickLength == width);
            if (set.Count == 0) set = GameData.SingleInstance.CurrentLevelBrickSet;
            return set[Random.Range(0, set.Count)];
        }

        /// <summary>
        /// Places a new brick on the board and in the scene; returns its id, numbered counter * 4 +
        /// width as the smash booster numbers its pieces.
        /// </summary>
        public int CreateBrick(int row, int col, int width, BrickTypeEnum type, int colorId)
        {
            int id = GameData.SingleInstance.brickIdCounter++ * 4 + width;
            for (int k = col; k < col + width; k++) GameData.SingleInstance.boardMatrix[row, k] = id;
            GameData.SingleInstance.CurrentLevelBrickFeatureList[id.ToString()] = new BrickFeature(Constants.colorList[colorId], type, colorId);
            SpawnBrick(id, row, col);
            return id;
        }

        /// <summary>Makes the scene object of a brick that the board holds.</summary>
        public GameObject SpawnBrick(int id, int row, int col)
        {
            int width = id % 4 == 0 ? 4 : id % 4;
            BrickFeature feature = GameData.SingleInstance.CurrentLevelBrickFeatureList[id.ToString()];
            Skin skin = SingletonManager.Instance.SkinManager.GetCurrentSkin();
            Transform prefab = feature.BrickType == BrickTypeEnum.Blowing ? skin.GetBlowingBrick(width)
                : feature.BrickType == BrickTypeEnum.Present ? skin.GetPresentBrick(width)
                : skin.GetColoredBrick(feature.BrickColorId, width);
            Transform brick = Object.Instantiate(prefab, SingletonManager.Instance.Main.Board);
            brick.localPosition = new Vector3(col, row, 0);
            brick.name = id.ToString();
            brick.gameObject.tag = "Brick";
            return brick.gameObject;
        }

        /// <summary>Removes a blowing brick from the board and the scene.</summary>
        public void RemoveOneBlowingBrick(int id)
        {
            for (int i = 0; i < GameData.SingleInstance.boardMatrix.GetLength(0); i++)
                for (int j = 0; j < GameData.SingleInstance.boardMatrix.GetLength(1); j++)
                    if (GameData.SingleInstance.boardMatrix[i, j] == id) GameData.SingleInstance.boardMatrix[i, j] = 0;
            GameData.SingleInstance.CurrentLevelBrickFeatureList.Remove(id.ToString());
            GameObject go = GameObject.Find(id.ToString());
            if (go != null) Object.Destroy(go);
        }
    }
}
