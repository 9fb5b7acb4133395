/*
 * Builds a share card of the final board. Awake lays out a hexagon of Map_share cells in
 * GameManager's board shape. Each enable copies cell numbers from GameManager.MapArray, toggles
 * the new-record badge, and renders the helper camera to a PNG in persistent storage. Initial
 * parks the card at local y 20 with the QR code shown, and Appear moves it into view with the
 * buttons shown instead. OnDisable deletes the saved screenshot, parks the card again and
 * deactivates the object. The static filename links each capture to its later deletion.
 */
using System.Collections;
using UnityEngine;
using SixCornersProject.SixMap;
using UnityEngine.UI;

namespace SixCornersProject
{
    public class ShareCtrl : MonoBehaviour
    {
        public Map_share MapPrefab;
        Map_share[][] MapArray;
        public Transform MapBoard;
        public GameObject QRcode;
        public GameObject Btn;

        public GameObject rateGo;

        Vector3 target;
        Vector3 target2;

        public GameObject NewRecord;
        public static bool bo_NewRecord;

        bool bo_reward = true;

        public GameObject Reward;
        public Text ShareGold;

        void Awake()
        {
            // The board has 2·Length−1 rows; for Length 3 they hold 3, 4, 5, 4 and 3 cells. The
            // top half grows by Length+i and the lower half shrinks by 3·Length−2−i.
            MapArray = new Map_share[GameManager.Length * 2 - 1][];

            // vec is the first cell of the top row: shifted left by half the first row's width and
            // raised by half the board's height, which centres the hexagon on (0, 21.5).
            Vector3 vec = new Vector3(0, 21.5f, 0) +
            new Vector3(-(GameManager.Length - 1) / 2f * GameManager.Clearance, GameManager.Clearance / 2f * 1.71f * (GameManager.Length - 1), 0);
            for (int i = 0; i < GameManager.Length * 2 - 1; i++)
            {
                if (i < GameManager.Length)
                {
                    MapArray[i] = new Map_share[GameManager.Length + i];
                    for (int j = 0; j < i + GameManager.Length; j++)
                    {
                        // Each top-half row starts half a cell further left and one row step lower
                        // than the row above.
                        target = new Vector3(vec.x - GameManager.Clearance / 2f * i + GameManager.Clearance * j, vec.y - i * GameManager.Clearance / 2f * 1.71f, vec.z);
                        MapArray[i][j] = Instantiate(MapPrefab, target, Quaternion.identity);
                        MapArray[i][j].transform.parent = MapBoard;
                        // Parenting keeps the world position, so local Z is zeroed afterwards to
                        // flatten the cells onto the board.
                        MapArray[i][j].transform.SetLocalPositionZ(0);

                        if (i == GameManager.Length - 1 && j == 0)
                        {
                            // The first cell of the middle row (i = Length−1) becomes the anchor
                            // for the lower half.
                            target2 = target;
                        }
                    }
                }
                else
                {
                    MapArray[i] = new Map_share[3 * GameManager.Length - 2 - i];
                    for (int j = 0; j < 3 * GameManager.Length - 2 - i; j++)
                    {
                        // Each lower-half row starts half a cell further right than the previous
                        // one, measured from the middle row's first cell.
                        target = new Vector3(target2.x + GameManager.Clearance / 2f * (i + 1 - GameManager.Length) + GameManager.Clearance * j,
                        target2.y - (i + 1 - GameManager.Length) * GameManager.Clearance / 2f * 1.71f, vec.z);
                        MapArray[i][j] = Instantiate(MapPrefab, target, Quaternion.identity);
                        MapArray[i][j].transform.parent = MapBoard;
                        MapArray[i][j].transform.SetLocalPositionZ(0);
                    }
                }
            }

            MapBoard.localScale = new Vector3(.75f, .75f, 1);

            Initial();
        }

        public static int screenshotNumber;

        public Camera c;
        public static string filename;

        void OnEnable()
        {
            bo_reward = true;
            ShareGold.text = "金币\n+" + GameManager.ShareReward;
            Reward.gameObject.SetActive(true);

            // The counter gives each capture its own file name, Screenshot<screenshotNumber>.png.
            screenshotNumber++;
            if (GameManager.SceneList.Contains(GameManager.SceneName.Classic))
            {
                if (bo_NewRecord)
                {
                    NewRecord.SetActive(true);
                }
                else
                {
                    NewRecord.SetActive(false);
                }
            }
            else
            {
                NewRecord.SetActive(false);
            }
            SetMapData();
            // The capture rect starts at (.5, .5) and is 640×1136 pixels; the same size is used
            // for the render target.
            StartCoroutine(CaptureCamera(c, new Rect(.5f, .5f, 640, 1136)));
        }

        void OnDisable()
        {
            // Removes the last capture's file, and clearing the name prevents a second delete.
            if (!string.IsNullOrEmpty(filename))
            {
                System.IO.File.Delete(filename);
                filename = null;
            }
            Initial();
            gameObject.SetActive(false);
        }

        void Initial()
        {
            MapBoard.SetLocalPositionY(1);
            transform.SetLocalPositionY(20);
            QRcode.SetActive(true);
            Btn.SetActive(false);
        }

        void SetMapData()
        {
            for (int i = 0; i < GameManager.Length * 2 - 1; i++)
            {
                // Row lengths are taken from GameManager.MapArray, so they must match the layout
                // built in Awake.
                for (int j = 0; j < GameManager.MapArray[i].Length; j++)
                {
                    MapArray[i][j].Num = GameManager.MapArray[i][j].Num;
                }
            }
        }

        void Share()
        {
        }

        public void refreshShare()
        {
        }

        public void Appear()
        {
            transform.SetLocalPositionY(0);
            MapBoard.SetLocalPositionY(1.2f);
            QRcode.SetActive(false);
            Btn.SetActive(true);
            // The rate prompt appears only when TJCfg.adOpen is set and GameManager.IsGame() is
            // true.
            if (TJCfg.adOpen && GameManager.IsGame())
            {
                rateGo.SetActive(true);
            }
        }

        IEnumerator CaptureCamera(Camera camera, Rect rect)
        {
            camera.gameObject.SetActive(true);
            // A plain yield value resumes the coroutine on the next frame, giving the
            // just-activated camera a frame before rendering.
            yield return 2;
            RenderTexture rt = new RenderTexture((int)rect.width, (int)rect.height, 0);
            camera.targetTexture = rt;
            camera.Render();
            // ReadPixels reads from RenderTexture.active, so that is set first; the camera target
            // and active texture are cleared before rt is destroyed.
            RenderTexture.active = rt;
            Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
            screenShot.ReadPixels(rect, 0, 0);
            screenShot.Apply();
            camera.targetTexture = null;
            RenderTexture.active = null;
            Destroy(rt);
            byte[] bytes = screenShot.EncodeToPNG();
            Destroy(screenShot);
            // screenshotNumber was incremented in OnEnable before this coroutine started, so the
            // name belongs to this enable.
            filename = Application.persistentDataPath + "/Screenshot" + screenshotNumber + ".png";
            System.IO.File.WriteAllBytes(filename, bytes);
        }

        void BtnDown()
        {
            MusicCtrl.Instance.Play((int)MusicCtrl.SoundEnum.Button, false);
        }
    }
}
