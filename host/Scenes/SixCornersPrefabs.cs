// The SixCorners prefabs: the board cell (Map, tagged Hexagon, with its collider, sprite, the
// merge flight Compose and the Ex0..Ex4 skin effects), the share-board cell, the rank row, and the
// Resources prefabs "SixCorners/AddScore" and "SixCorners/BG/BG0".."BG4".
using UnityEngine;
using UnityEngine.UI;
using SixCornersProject;
using SixCornersProject.SixMap;

namespace Host.Scenes
{
    /// <summary>
    /// Holds only static members: Register maps Resources paths to prefab builders, and Cell,
    /// ShareCell and RankRow each return a component taken from an asset built by
    /// Resources.BuildAsset.
    /// </summary>
    public static class SixCornersPrefabs
    {
        public static void Register()
        {
            // AddScore is passed as a method group, so its objects are built by that method when
            // the prefab is needed rather than at registration.
            Resources.RegisterPrefab("SixCorners/AddScore", AddScore);
            for (int i = 0; i < 5; i++)
            {
                // name is declared inside the loop body, so each closure keeps its own value; with
                // i = 3 the path is "SixCorners/BG/BG3" and the object is named "BG3".
                string name = "BG" + i;
                Resources.RegisterPrefab("SixCorners/BG/" + name, () =>
                {
                    var bg = new GameObject(name, typeof(SpriteRenderer), typeof(FitScreen));
                    // bo_clear is set on the FitScreen component of each of the five backgrounds.
                    bg.GetComponent<FitScreen>().bo_clear = true;
                    return bg;
                });
            }
        }

        public static Map Cell()
        {
            // The Compose object and the five effects are built once per Cell call, outside the
            // Map lambda, so every Map that lambda yields refers to this same Compose and the same
            // effects array.
            GameObject compose = Resources.BuildAsset(() =>
                new GameObject("Compose", typeof(MeshRenderer), typeof(tk2dSprite), typeof(tk2dSpriteAnimator), typeof(Compose)));
            var effects = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                // Copies i because a C# for-loop variable is one variable shared by all
                // iterations; a lambda capturing i and run after the loop would see 5 and fall
                // through to the default Ex4 branch.
                int skin = i;
                effects[i] = Resources.BuildAsset(() => Effect(skin));
            }
            return Resources.BuildAsset(() =>
            {
                var go = new GameObject("Map", typeof(MeshRenderer), typeof(tk2dSprite), typeof(BoxCollider), typeof(Map)) { tag = "Hexagon" };
                // The collider box is 0.8 by 0.7 by 0.2 units around the cell.
                go.GetComponent<BoxCollider>().size = new Vector3(0.8f, 0.7f, 0.2f);
                var map = go.GetComponent<Map>();
                map.tk2dsp = go.GetComponent<tk2dSprite>();
                map.ComposePrefab = compose.GetComponent<Compose>();
                // Index k of Ex holds the effect built for skin k, Ex0 to Ex4.
                map.Ex = effects;
                return go;
            }).GetComponent<Map>();
        }

        static GameObject Effect(int skin)
        {
            var go = new GameObject("Ex" + skin);
            switch (skin)
            {
                case 0:
                    var ex = go.AddComponent<Ex0>();
                    ex.Ex = new GameObject[3];
                    // Ex0 alone gets three SpriteRenderer children, Part0 to Part2, and keeps them
                    // in its Ex array.
                    for (int i = 0; i < 3; i++) Scenes.Build.Object("Part" + i, go.transform, typeof(SpriteRenderer));
                    // GetChild(i) reads children by order, so this relies on the three Part
                    // objects being go's first children, in the order created just above.
                    for (int i = 0; i < 3; i++) ex.Ex[i] = go.transform.GetChild(i).gameObject;
                    break;
                case 1: go.AddComponent<Ex1>(); break;
                case 2: go.AddComponent<Ex2>(); break;
                case 3: go.AddComponent<Ex3>(); break;
                // Skin 4, and any value outside 0 to 3, gets Ex4.
                default: go.AddComponent<Ex4>(); break;
            }
            return go;
        }

        static GameObject AddScore()
        {
            var go = new GameObject("AddScore", typeof(Rigidbody), typeof(TrailRenderer), typeof(ParticleSystem), typeof(AddScore));
            // The trail starts switched off, and the combo sprite renderer below starts disabled
            // as well.
            go.GetComponent<TrailRenderer>().enabled = false;
            var score = go.GetComponent<AddScore>();
            score.gt = SixCorners.Label("Text", go.transform);
            score.TRm = new Material();
            score.ComboSp = Scenes.Build.Object("Combo", go.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            score.ComboSp.enabled = false;
            score.combosp = new Sprite[8];
            // Sprite names are offset by two: i = 0 loads "SixCorners/Combo2" and i = 7 loads
            // "SixCorners/Combo9", so combosp[n] is the art for Combo(n + 2).
            for (int i = 0; i < score.combosp.Length; i++) score.combosp[i] = Scenes.Build.Art("SixCorners/Combo" + (i + 2));
            return go;
        }

        public static Map_share ShareCell()
        {
            return Resources.BuildAsset(() => new GameObject("MapShare", typeof(MeshRenderer), typeof(tk2dSprite), typeof(Map_share))).GetComponent<Map_share>();
        }

        public static RankPlayer RankRow()
        {
            return Resources.BuildAsset(() =>
            {
                var go = new GameObject("RankPlayer", typeof(RankPlayer));
                var row = go.GetComponent<RankPlayer>();
                row.gender = SixCorners.Sprite("Gender", go.transform);
                row.headim = Scenes.Build.Image("Head", go.transform);
                row.rank = SixCorners.Label("Rank", go.transform);
                // name is set through Build.Set by its string, unlike the other row fields, which
                // are assigned directly.
                Scenes.Build.Set(row, "name", SixCorners.Label("Name", go.transform));
                row.score = SixCorners.Label("Score", go.transform);
                return go;
            }).GetComponent<RankPlayer>();
        }
    }
}
