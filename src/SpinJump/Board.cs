/*
 * One floor of the tower, parented to the rotating cylinder, that can shatter into pieces flying
 * outward. On enable it takes its floor number from GameCtrl.FloorCount, turns to a random angle
 * (the first floor to a fixed -180), may stretch one child tagged Danger once the score passes 50,
 * and subscribes so a restart destroys it. Recovery and Break detach the board, turn each child
 * into a physics piece, add the combo to the score, remove the board from GameCtrl.BoardList and
 * have GameCtrl spawn one more floor, keeping the stack size steady.
 */
using UnityEngine;
using DG.Tweening;


namespace SpinJump
{
    public class Board : MonoBehaviour
    {

        /// <summary>
        /// 当前层级,仅作为标记
        /// </summary>
        public int FloorNum;
        /// <summary>
        /// Filled in OnEnable from GetComponentsInChildren, which includes the board's own
        /// transform; hence the checks against transform below.
        /// </summary>
        private Transform[] TranArray;

        void OnEnable()
        {
            TranArray = GetComponentsInChildren<Transform>();
            //分数大于50时加入危险
            if (GameManager.Score > 50)
            {
                // The chance in percent rises with score: Lerp gives 10 at score 50, 30 at 150,
                // and stays at 50 from 250 on. Only one random child is tried, and if it is not
                // tagged Danger nothing changes.
                if(UnityEngine.Random.Range(0,100) < Mathf.Lerp(10,50,(GameManager.Score-50)/200f))
                {
                    Transform RandomTran = TranArray[UnityEngine.Random.Range(0, TranArray.Length)];
                    if(RandomTran.CompareTag("Danger"))
                    {
                        DateSetting.SetLocalScaleY(RandomTran,6);
                        DateSetting.SetLocalPositionY(RandomTran, 1.3f);
                    }
                }
            }
            FloorNum = GameCtrl.FloorCount;
            // Relies on CreatBoard having incremented FloorCount before Instantiate runs OnEnable.
            DateSetting.SetEulerAnglesY(transform, FloorNum == 1 ? - 180 : UnityEngine.Random.Range(0,360));
            GameCtrl.GameRestartEvent += GameRestart;
        }
        void OnDisable()
        {
            GameCtrl.GameRestartEvent -= GameRestart;
        }
        void GameRestart()
        {
            Destroy(gameObject);
        }
        public void Recovery()
        {
            transform.parent = null;
            // The one-second delay lets the pieces fly before the whole hierarchy is destroyed.
            Destroy(gameObject,1);

            AudioManager.PlaySound(0);

            foreach (var item in TranArray)
            {
                if(item != transform)
                {
                    item.GetComponent<MeshCollider>().enabled  = false;
                }
                if(item!=transform)
                {
                    Rigidbody rig = item.gameObject.AddComponent<Rigidbody>();
                    // Outward direction in radians from the piece's world yaw plus a per-shape
                    // offset. Example: yaw 90 on a piece whose name starts with "30" gives 45
                    // degrees, so the impulse is about (8.5, -5, -8.5).
                    float radius = ((item.eulerAngles.y + AngleOffset(item.gameObject.name)) * Mathf.PI / 180);
                    rig.AddForce(new Vector3(Mathf.Cos(-radius)*12,-5,Mathf.Sin(-radius)*12),ForceMode.Impulse);

                    rig.angularVelocity = new Vector3(UnityEngine.Random.Range(-1f, 1),UnityEngine.Random.Range(-1f, 1),UnityEngine.Random.Range(-1f, 1));

                }
            }
            // The first board cleared at score 0 fires GameStartEvent; it is invoked directly, so
            // it needs a subscriber.
            if(GameManager.Score == 0)
            {
                GameCtrl.GameStartEvent();
            }
            // The score rises by the current combo, not by one.
            GameManager.Score += Sphere.Combo;

            GameCtrl.BoardList.Remove(this);
            GameCtrl.instance.CreatBoard();
        }

        float AngleOffset(string _name)
        {
            // Reads the first two characters of the piece's name as a number; a name shorter than
            // two characters or not starting with two digits throws.
            switch(int.Parse(_name.Remove(2)))
            {
                case 10:
                    return -160;
                case 18:
                    return -150;
                case 30:
                    return -45;
                case 50:
                    return 55;
                case 40:
                    return 100;
                default:
                    return 0;
            }
        }


        public void Break()
        {
            transform.parent = null;
            Destroy(gameObject, 1);

            AudioManager.PlaySound(0);

            foreach (var item in TranArray)
            {
                if (item != transform)
                {
                    item.GetComponent<MeshCollider>().enabled = false;
                    // Same as Recovery, except the pieces are also tinted orange; reading material
                    // gives each piece its own material instance.
                    item.GetComponent<MeshRenderer>().material.SetColor("_Color",new Color32(255,90,0,255));
                }
                if (item != transform)
                {
                    Rigidbody rig = item.gameObject.AddComponent<Rigidbody>();
                    float radius = ((item.eulerAngles.y + AngleOffset(item.gameObject.name)) * Mathf.PI / 180);
                    rig.AddForce(new Vector3(Mathf.Cos(-radius) * 12, -5, Mathf.Sin(-radius) * 12), ForceMode.Impulse);

                    rig.angularVelocity = new Vector3(UnityEngine.Random.Range(-1f, 1), UnityEngine.Random.Range(-1f, 1), UnityEngine.Random.Range(-1f, 1));

                }
            }
            if (GameManager.Score == 0)
            {
                GameCtrl.GameStartEvent();
            }
            GameManager.Score += Sphere.Combo;
            GameCtrl.BoardList.Remove(this);
            GameCtrl.instance.CreatBoard();
        }

        public void ChangeToNormal()
        {
            foreach (var item in TranArray)
            {
                // Turns every Danger child into an ordinary piece by dropping the tag and swapping
                // in GameCtrl's normal material.
                if (item.CompareTag("Danger"))
                {
                    item.tag = "Untagged";
                    item.GetComponent<MeshRenderer>().material = GameCtrl.instance.NormalBoardM;
                }
            }

        }



    }
}
