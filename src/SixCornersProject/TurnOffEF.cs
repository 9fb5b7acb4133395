/*
 * A drag-to-flip stack of pages with dot indicators. Offset, counted in PagePerRange units per
 * page, sets CurrentPage and lays out every page. Earlier pages sit aside at X 7.5, the current
 * page slides out as Offset crosses its range, and later pages wait in a diagonal stack. Update
 * turns mouse drags into Offset changes and snaps to a page on release.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SixCornersProject
{
    public class TurnOffEF : MonoBehaviour
    {
        public GameObject[] Page;

        public Image[] Points;

        public int currentpage;
        public int CurrentPage
        {
            set
            {
                // The value is clamped to -1 through PageNum-1, and the dots are redrawn only when
                // it differs from the stored page.
                if (value != currentpage)
                {
                    currentpage = Mathf.Clamp(value, -1, PageNum - 1);
                    CheckPoints();
                }
            }
            get
            {
                return currentpage;
            }
        }

        public int TargetPage;


        public int PageNum
        {
            get
            {
                return Page.Length;
            }
        }


        public float PagePerRange = 1;

        float LastOffset;

        public float offset;

        public float Offset
        {
            set
            {
                offset = value;
                if (offset < 0)
                {
                    CurrentPage = -1;
                }
                else
                {
                    // The int cast truncates, so with PagePerRange 1 an Offset of 1.25 gives page
                    // 1.
                    CurrentPage = (int)(offset / PagePerRange);
                }
                for (int i = 0; i < PageNum; i++)
                {
                    if (i <= CurrentPage - 1)
                    {
                        Page[i].transform.localPosition = new Vector3(7.5f, 0, 0);
                    }
                    else if (i == CurrentPage)
                    {
                        // Continuing that example, the fraction is 0.25. Page 1 sits at X 1.875,
                        // page 0 at 7.5, and page 2 at (-0.15, 0.15).
                        Page[i].transform.localPosition = new Vector3(Mathf.Lerp(0f, 7.5f, (offset - PagePerRange * CurrentPage) / PagePerRange), 0, 0);
                    }
                    else if (i >= CurrentPage + 1)
                    {
                        // Nearer waiting pages get a smaller diagonal offset. Each one lerps
                        // toward the next slot's offset, so the stack moves forward as the current
                        // page slides away.
                        if (i == CurrentPage + 1)
                        {
                            os = 0.2f;
                            os2 = 0f;
                        }
                        else if (i == CurrentPage + 2)
                        {
                            os = 0.3f;
                            os2 = 0.2f;
                        }
                        else if (i == CurrentPage + 3)
                        {
                            os = 0.35f;
                            os2 = 0.3f;
                        }
                        else
                        {
                            os = 0.375f;
                            os2 = 0.35f;
                        }


                        Page[i].transform.localPosition = new Vector3(Mathf.Lerp(-os, -os2, (offset - PagePerRange * CurrentPage) / PagePerRange), Mathf.Lerp(os, os2, (offset - PagePerRange * CurrentPage) / PagePerRange), 0);
                    }
                }
            }
            get
            {
                return offset;
            }
        }

        public float os, os2;

        void OnEnable()
        {
            // An Offset of PageNum*PagePerRange puts the last page at fraction 1, so every page
            // starts aside. The ease-out tween then brings them back to page GameManager.SkinID.
            Offset = PageNum * PagePerRange;
            iTween.ValueTo(gameObject, iTween.Hash("from", Offset, "to", GameManager.SkinID * PagePerRange, "speed", 4f, "delay", 0.2f, "easetype", iTween.EaseType.easeOutBack, "onupdate", "CheckOffSet"));
        }

        void OnDisable()
        {
            Offset = PageNum * PagePerRange;
        }

        float TouchX;

        void Update()
        {


            if (Input.GetMouseButtonDown(0))
            {
                iTween.Stop(gameObject);
                LastOffset = Offset;
                TouchX = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
            }
            if (Input.GetMouseButton(0))
            {

                float diffX = Camera.main.ScreenToWorldPoint(Input.mousePosition).x - TouchX;

                if (diffX > 0)
                {
                    // Dragging right moves Offset one for one, and dragging left moves it twice as
                    // fast: a 0.3-unit leftward drag lowers it by 0.6.
                    Offset = LastOffset + diffX;
                }
                else
                {
                    Offset = LastOffset + diffX * 2;
                }


                Offset = Mathf.Clamp(Offset, 0f, PagePerRange * (PageNum - 1));



            }
            if (Input.GetMouseButtonUp(0))
            {

                // A release more than halfway through the current page's range snaps to the next
                // page, capped at the last one. Otherwise it snaps back, over 0.2 s.
                if (Offset - CurrentPage * PagePerRange > PagePerRange / 2)
                {
                    TargetPage = Mathf.Min(CurrentPage + 1, PageNum - 1);
                }
                else
                {
                    TargetPage = (CurrentPage);
                }

                iTween.ValueTo(gameObject, iTween.Hash("from", Offset, "to", TargetPage * PagePerRange, "time", 0.2f, "onupdate", "CheckOffSet"));
            }
        }

        void CheckPoints()
        {
            foreach (Image p in Points)
            {
                p.color = new Color32(210, 210, 210, 255);
            }

            // Page -1 lights the first dot.
            Points[Mathf.Clamp(CurrentPage, 0, PageNum)].color = new Color32(255, 153, 0, 255);
        }


    }
}
