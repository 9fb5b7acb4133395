/*
 * Drives the new-player tutorial on the classic board. Each time GameEventManager.CheckTeach
 * fires, the static Stage decides the step: stages 0–5 aim a pointing finger at a target and start
 * the coroutine named "s" + Stage, which repeats its hint until Stage changes; stage 6 shows a
 * hint text; any later stage pays the 100-coin reward and closes the tutorial. The same call then
 * unlocks the board cells the stage needs by enabling their colliders and sprites. While the mouse
 * button is held the finger and click effect are hidden, unless Close has switched that off.
 */
namespace SixCornersProject
{
using UnityEngine;
using System.Collections;

public class TeachCtrl : MonoBehaviour {


    public SpriteRenderer Finger;
    public SpriteRenderer click;
    public TextMesh t;
    /// <summary>
    /// Shifts the finger sprite from a cell's centre so its tip lands on the cell; a cell at (1, 2)
    /// gives a target of (1.42, 1.52).
    /// </summary>
    private Vector3 offset = new Vector3(0.42f, -0.48f, 0f); 
    public GameObject Btn_back;
    public GameObject Btn_Rubbish;
    public GameObject BtnHex1;
    public GameObject BtnHex2;
    private Vector3 targetPos;

    /// <summary>
    /// Static so TitleCtrl can reset it to 0 before enabling the tutorial; this class only reads
    /// it.
    /// </summary>
    public static int Stage = 0;

    /// <summary>
    /// Set in Start, which runs after the first OnEnable, so it is still null during that call.
    /// </summary>
    public static TeachCtrl instance;

    /// <summary>
    /// Once true, Update stops toggling the finger and click renderers; only O clears it.
    /// </summary>
    public bool bo_Close = false;

    void Start()
    {
        instance = this;
    }
    
    void OnEnable()
    {
        GameEventManager.ClearAll += ClearAll;
        GameEventManager.CheckTeach += CheckTeach;

        // The intro animations play only when the Title scene is in GameManager.SceneList;
        // otherwise every tutorial button starts hidden.
        if (GameManager.SceneList.Contains(GameManager.SceneName.Title))
        {
            StartCoroutine(EnterClassic());
        } 
        else
        {
            Btn_back.SetActive(false);
            Btn_Rubbish.SetActive(false);
            BtnHex1.SetActive(false);
            BtnHex2.SetActive(false);     
        }
        
    }

    void OnDisable()
    {
        GameEventManager.ClearAll -= ClearAll;
        GameEventManager.CheckTeach -= CheckTeach;
    }

    void Update()
    {
        // Each frame, hides the hint while the mouse button is held and shows it again on release.
        if (!bo_Close)
        {
            if (Input.GetMouseButton(0))
            {
                Finger.enabled = false;
                click.enabled = false;
            }
            else
            {
                Finger.enabled = true;
                click.enabled = true;
            }
        }
    }

    void FingerClick1()
    {
        // FingerClick1 and FingerClick2 place the click effect at the same fixed spot and replay
        // its animation.
        click.transform.localPosition = new Vector3(1.36f, -0.51f, 0f);
        click.GetComponent<Animation>().Play();
    }

    void FingerClick2()
    {
        click.transform.localPosition = new Vector3(1.36f, -0.51f, 0f);
        click.GetComponent<Animation>().Play();
    }


    /// <summary>
    /// Teach0 starts 0.1 s after enable and Teach1 another 0.5 s later.
    /// </summary>
    IEnumerator EnterClassic()
    {
        Debug.Log("TeachCtrl EnterClassic");
        yield return new WaitForSeconds(0.1f);
        GetComponent<Animation>().Play("Teach0");
        yield return new WaitForSeconds(0.5f);
        GetComponent<Animation>().Play("Teach1");
    }



    void CheckTeach()
    {
        // Stage 4 has a target and a coroutine but no cells to unlock in the switch below; stage 6
        // has neither.
        if (Stage < 6)
        {
            SetTargetPos();
            // Stopping the finger tween lets the new coroutine start from a clean position; the
            // previous coroutine is not stopped here and ends at its own next Stage check.
            iTween.Stop(Finger.gameObject);
            string func = "s" + Stage;
            // Starting by string needs a method named exactly s0–s5 in this class; Stage 3 starts
            // s3.
            StartCoroutine(func);
        }
        else if (Stage == 6)
        {
            t.text = "发光的六边形为合成点";
            BtnHex1.SetActive(true);
            Finger.gameObject.SetActive(false);
            click.gameObject.SetActive(false);
        }
        else
        {
            // Completion: reward, a rubbish count of 3, the back button, and isNew cleared so
            // TitleCtrl will not restart the tutorial on its next enable.
            GameManager.CoinNum += 100;

            GameManager.Instance.Tips.SetText(21);
            t.text = "";
            GameManager.RubbishNum = 3;
            Btn_back.SetActive(true);

            GameManager.isNew = false;
           
            // Deactivating stops this object's coroutines, but this method keeps running, so the
            // switch below still executes case 7.
            gameObject.SetActive(false);

            ClassicCtrl.Instance.CheckRBicon();
        }


        // Each case enables the collider and sprite renderer of specific cells; stage 5 also locks
        // [3][4] and [4][3] again.
        switch (Stage)
        {
            case 0:
                GameManager.MapArray[3][3].GetComponent<Collider>().enabled = true;
                GameManager.MapArray[3][3].tk2dsp.GetComponent<Renderer>().enabled = true;
                break;
            case 1:
                GameManager.MapArray[3][4].GetComponent<Collider>().enabled = true;
                GameManager.MapArray[3][4].tk2dsp.GetComponent<Renderer>().enabled = true;
                break;
            case 2:
                GameManager.MapArray[4][3].GetComponent<Collider>().enabled = true;
                GameManager.MapArray[4][3].tk2dsp.GetComponent<Renderer>().enabled = true;
                break;
            case 3:
                GameManager.MapArray[3][2].GetComponent<Collider>().enabled = true;
                GameManager.MapArray[3][2].tk2dsp.GetComponent<Renderer>().enabled = true;
                GameManager.MapArray[4][2].GetComponent<Collider>().enabled = true;
                GameManager.MapArray[4][2].tk2dsp.GetComponent<Renderer>().enabled = true;
                break;
            case 5:
                GameManager.MapArray[2][1].GetComponent<Collider>().enabled = true;
                GameManager.MapArray[2][1].tk2dsp.GetComponent<Renderer>().enabled = true;
                GameManager.MapArray[2][2].GetComponent<Collider>().enabled = true;
                GameManager.MapArray[2][2].tk2dsp.GetComponent<Renderer>().enabled = true;
                GameManager.MapArray[3][1].GetComponent<Collider>().enabled = true;
                GameManager.MapArray[3][1].tk2dsp.GetComponent<Renderer>().enabled = true;
                GameManager.MapArray[4][1].GetComponent<Collider>().enabled = true;
                GameManager.MapArray[4][1].tk2dsp.GetComponent<Renderer>().enabled = true;
                GameManager.MapArray[3][4].GetComponent<Collider>().enabled = false;
                GameManager.MapArray[3][4].tk2dsp.GetComponent<Renderer>().enabled = false;
                GameManager.MapArray[4][3].GetComponent<Collider>().enabled = false;
                GameManager.MapArray[4][3].tk2dsp.GetComponent<Renderer>().enabled = false;
                break;
            case 7:
                // The board is jagged with Length * 2 - 1 rows, e.g. rows 0–6 for Length 4, each
                // scanned to its own length; only cells whose Num is 0 are unlocked.
                for (int i = 0; i < (GameManager.Length * 2 - 1); i++)
                {
                    for (int j = 0; j < GameManager.MapArray[i].Length; j++)
                    {
                        if (GameManager.MapArray[i][j].Num == 0)
                        {
                            GameManager.MapArray[i][j].GetComponent<Collider>().enabled = true;
                            GameManager.MapArray[i][j].tk2dsp.GetComponent<Renderer>().enabled = true;
                        }

                    }
                }
                break;

        }
    }


    void SetTargetPos()
    {
        switch (Stage)
        {
            case 0:
                targetPos = offset + GameManager.MapArray[3][3].Pos;
                // Every case keeps the finger's current z so the move changes only x and y; stages
                // 3 and 5 point at fixed spots instead of cells.
                targetPos.z = Finger.transform.position.z;
                break;
            case 1:
                targetPos = offset + GameManager.MapArray[3][4].Pos;
                targetPos.z = Finger.transform.position.z;
                break;
            case 2:
                targetPos = offset + GameManager.MapArray[4][3].Pos;
                targetPos.z = Finger.transform.position.z;
                break;
            case 3:
                targetPos = new Vector3(0.45f, -3.54f, -0.1f);
                targetPos.z = Finger.transform.position.z;
                break;
            case 4:
                // Aims at the midpoint of cells [3][2] and [4][2], then adds the offset.
                targetPos = offset + (GameManager.MapArray[3][2].Pos + GameManager.MapArray[4][2].Pos) * 0.5f;
                targetPos.z = Finger.transform.position.z;
                break;
            case 5:
                targetPos = new Vector3(2.73f, -2.2f, -0.1f);
                targetPos.z = Finger.transform.position.z;
                break;
        }
    }



    IEnumerator s0()
    {
        // Yielding a plain value waits one frame before the hint appears.
        yield return 2;
        BtnHex1.SetActive(true);
        Finger.transform.localPosition = new Vector3(0.45f, -3.54f, -0.1f);

            // The move takes 1.5 s and the wait 1.6 s, so each loop completes its move before the
            // finger jumps back to the start.
            iTween.MoveTo(Finger.gameObject, targetPos, 1.5f);

        yield return new WaitForSeconds(1.6f);

        // Restarts only while Stage is unchanged; once Stage moves on, the chain ends.
        if (Stage == 0)
        {
            StartCoroutine(s0());
        }
    }

    IEnumerator s1()
    {
        Finger.transform.localPosition = new Vector3(0.45f, -3.54f, -0.1f);
        iTween.MoveTo(Finger.gameObject, targetPos, 1.5f);
        yield return new WaitForSeconds(1.6f);
        if (Stage == 1)
        {
            StartCoroutine(s1());
        }
    }

    IEnumerator s2()
    {
        Finger.transform.localPosition = new Vector3(0.45f, -3.54f, -0.1f);
        iTween.MoveTo(Finger.gameObject, targetPos, 1.5f);
        yield return new WaitForSeconds(1.6f);
        if (Stage == 2)
        {
            StartCoroutine(s2());
        }
    }

    IEnumerator s3()
    {
        t.text = "点击可旋转位置";
        BtnHex1.SetActive(false);
        BtnHex2.SetActive(true);
        // One tap cycle: the finger moves in over 0.6 s, the click plays at 0.2 s, the finger is
        // pulled back over 0.3 s from 0.3 s, and the loop repeats at 0.7 s.
        Finger.transform.localPosition = new Vector3(1.0f, -3.95f, -0.1f);


        iTween.MoveTo(Finger.gameObject, targetPos, 0.6f);

        yield return new WaitForSeconds(0.2f);
        click.transform.localPosition = new Vector3(0, -3, 0);
        click.GetComponent<Animation>().Play();

        yield return new WaitForSeconds(0.1f);
        // The pull-back is skipped once Stage has moved on, leaving the finger to the next stage's
        // tween.
        if (Stage == 3)
        {
            iTween.Stop(Finger.gameObject);
            iTween.MoveTo(Finger.gameObject, new Vector3(1.0f, -3.95f, Finger.transform.position.z), 0.3f);
        }

        yield return new WaitForSeconds(0.4f);
        if (Stage == 3)
        {
            StartCoroutine(s3());
        }
    }

    IEnumerator s4()
    {



        t.text = "";
        BtnHex1.SetActive(true);
        BtnHex2.SetActive(false);
        Finger.transform.localPosition = new Vector3(0.45f, -3.54f, -0.1f);
        iTween.MoveTo(Finger.gameObject, targetPos, 1.5f);
        yield return new WaitForSeconds(1.6f);
        if (Stage == 4)
        {
            StartCoroutine(s4());
        }
    }

    IEnumerator s5()
    {
        t.text = "点击使用垃圾桶";
        // O shows the finger and click again if Close had hidden them.
        O();
        BtnHex1.SetActive(false);
        Btn_Rubbish.SetActive(true);
        Finger.transform.localPosition = new Vector3(3.17f, -2.51f, -0.1f);

        iTween.MoveTo(Finger.gameObject, targetPos, 0.6f);
        yield return new WaitForSeconds(0.2f);
        click.transform.localPosition = new Vector3(2.3f, -1.75f, 0);
        click.GetComponent<Animation>().Play();

        yield return new WaitForSeconds(0.1f);
        // Unlike s3, the pull-back here is not guarded by a Stage check; only the restart is.
        iTween.Stop(Finger.gameObject);
        iTween.MoveTo(Finger.gameObject, new Vector3(3.17f, -2.51f, Finger.transform.position.z), 0.3f);
        yield return new WaitForSeconds(0.4f);
        if (Stage == 5)
        {
            StartCoroutine(s5());
        }
    }

    /// <summary>
    /// 手指消失
    /// </summary>
    public void Close()
    {
        // Setting bo_Close first keeps the next Update from turning the renderers back on.
        bo_Close = true;
        Finger.enabled = false;
        click.enabled = false;
    }

    /// <summary>
    /// 手指出现
    /// </summary>
    void O()
    {
        if (bo_Close)
        {
            bo_Close = false;
            Finger.enabled = true;
            click.enabled = true;
        }
    }


    /// <summary>
    /// Bound to GameEventManager.ClearAll while enabled; hides the whole tutorial.
    /// </summary>
    private void ClearAll()
    {
        gameObject.SetActive(false);
    }


    }
}
