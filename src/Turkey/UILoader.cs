/*
 * Creates UI prefabs from Resources and keeps a stack of the Dialog components they carry, all
 * parented under one dialog canvas. Instance finds an existing UILoader or instantiates the
 * canvasDialogs prefab. Awake makes the newest instance the shared one. PushDialog loads a prefab
 * through LoadUI, records its Dialog and points the back button at PopDialog. PopDialog only asks
 * the top dialog to hide; an entry leaves the stack only through RemoveDialog, which clears the
 * back-button override once the stack is empty.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Turkey
{
    public class UILoader : MonoBehaviour
    {
        /// <summary>
        /// Shared instance. Awake overwrites it, so the last UILoader to wake is the one returned.
        /// </summary>
        private static UILoader _instance;
        public static UILoader Instance
        {
            get
            {
                // Lazy lookup: an existing scene object wins, and the canvasDialogs prefab is
                // instantiated only when none exists. If loading or instantiating throws, the
                // error is logged and null is returned; the next access tries again.
                if (_instance == null)
                {
                    try
                    {
                        _instance = FindObjectOfType<UILoader>();

                        if (_instance == null)
                            _instance = (Instantiate(Resources.Load(UIPrefabs.canvasDialogs)) as GameObject).GetComponent<UILoader>();
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogError(ex.StackTrace);
                    }
                }

                return _instance;
            }
        }

        /// <summary>
        /// Open dialogs in push order; the last element is the one PopDialog hides.
        /// </summary>
        protected List<Dialog> dialogStack = new List<Dialog>();

        private void Awake()
        {
            _instance = this;
            // Requires a Canvas on this object. Camera.main is read once here, so a camera
            // switched in later is not picked up.
            this.GetComponent<Canvas>().worldCamera = Camera.main;
        }
        #region SAFE HELPERS
        /// <summary>
        /// Instantiates the prefab under parent, or at scene root when parent is null, then
        /// activates it and resets its local scale and position. Returns null when the path has no
        /// asset.
        /// </summary>
        public static GameObject LoadUIStatic(string path, Transform parent = null)
        {
            var asset = Resources.Load(path);

            if (asset == null)
            {
                Debug.LogError("load ui static failed , obj load null: " + path);

                return null;
            }

            var go = Instantiate(asset, parent) as GameObject;

            if (go != null)
            {
                go.gameObject.SetActive(true);
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
            }

            return go;
        }
        #endregion

        #region LOAD UI

        public GameObject LoadUI(string path)
        {
            var asset = Resources.Load(path);
            if (asset == null)
            {
                Debug.LogError("load ui static failed , obj load null: " + path);

                return null;
            }

            var go = Instantiate(asset) as GameObject;
            if (go != null)
            {
                go.gameObject.SetActive(true);
                // SetParent keeps the world position by default, so scale and position are reset
                // after parenting rather than before.
                go.transform.SetParent(transform);
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;

                // The cast assumes the prefab root is a RectTransform. Zero offsets stretch it to
                // its anchors, and SetAsLastSibling draws it above earlier siblings.
                RectTransform rectTransform = go.transform as RectTransform;
                rectTransform.offsetMin = Vector2.zero;
                rectTransform.offsetMax = Vector2.zero;
                rectTransform.SetAsLastSibling();
            }

            return go;
        }

        // DIALOGS

        public GameObject PushDialog(string dialogPath)
        {
            // Only prefabs with a Dialog component join the stack. Others are still instantiated
            // and returned but never tracked.
            var dialog = LoadUI(dialogPath);

            if (dialog != null)
            {
                var component = dialog.GetComponent<Dialog>();
                if (component != null)
                {
                    dialogStack.Add(component);
                    // Each push replaces the back-button override. The override pops whatever is
                    // on top when the button is pressed, not this dialog in particular.
                    SingletonManager.Instance.BackButtonAction.SetOverrideAction(() =>
                    {
                        PopDialog();
                    });
                }
            }

            return dialog;
        }

        public void PopDialog()
        {
            if (dialogStack.Count > 0)
            {
                var lastDialog = dialogStack[(dialogStack.Count - 1)];
                // Skips a dialog that is already hiding, so repeated back presses don't call Hide
                // twice; nothing is removed from the stack here.
                if (lastDialog != null && lastDialog.isHiding == false)
                {
                    lastDialog.Hide();
                }
            }
        }

        public bool HasDialogShowing()
        {
            try
            {
                for (int index = 0; index < dialogStack.Count; index++)
                {
                    // Counts only dialogs whose own active flag is set. A destroyed entry compares
                    // as null and is skipped.
                    if (dialogStack[index] != null && dialogStack[index].gameObject.activeSelf == true)
                        return true;
                }
            }
            catch (System.Exception ex)
            {
                Debug.LogError(ex.StackTrace);
            }

            return false;
        }

        public void RemoveDialog(Dialog dialog)
        {
            try
            {
                dialogStack.Remove(dialog);

                // The override is cleared only when the last tracked dialog leaves. Removing a
                // dialog that was never pushed still runs this check.
                if (dialogStack.Count <= 0)
                {
                    SingletonManager.Instance.BackButtonAction.DeleteOverrideAction();
                }
            }
            catch (System.Exception ex)
            {
                Debug.LogError(ex.StackTrace);
            }
        }
        #endregion
    }

    #region UI PREFAB

    /// <summary>
    /// Resources-relative prefab paths. The static initializers run once in textual order, so
    /// changing prefix later does not change paths already built from it.
    /// </summary>
    public class UIPrefabs
    {
        public static string prefix = "UIPrefabs/";

        // Canvas UI
        public static string canvasDialogs              = prefix + "CanvasDialogs";
        public static string canvasGameOver             = prefix + "CanvasGameOverFull";
        public static string panelPauseGame             = prefix + "CanvasPauseMenu";
        public static string panelSetting               = prefix + "CanvasSetting";

        // Box UI
        public static string panelInfo                  = prefix + "panelInfo";
        public static string panelGameMessage           = prefix + "pnlGameMessageOverlay";
        public static string panelGameMessageWithImage  = prefix + "pnlGameMessageImageOverlay";
        public static string panelChestBox              = prefix + "pnlChestBox";
        public static string panelCongratulationsBg     = prefix + "pnlCongratulationsBg";
        public static string panelBuyBoosters           = prefix + "pnlBuyBoosterOverlay";
        public static string panelBuyGems               = prefix + "pnlBuyGemsOverlay";
        public static string panelGuide                 = prefix + "pnlGuide";
        public static string panelRate                  = prefix + "CanvasRate";
        public static string panelPiggyBank             = prefix + "pnlPiggyPanelOverlay";
        public static string panelSpeicalOffer          = prefix + "pnlSpecialOfferOverlay";
        public static string panelRevivalOffer          = prefix + "pnlRevivalOverlay";
        public static string panelRankInfo              = prefix + "pnlRankInfo";
        public static string panelPolicyUpdate          = prefix + "pnlGDPRConsent";
        public static string panelInterstitialFail      = prefix + "pnlInterstitialFail";
        public static string panelPresentPopup          = prefix + "pnlPresentPopupOverlay";
        public static string panelPassLevel             = prefix + "pnlPassLevelPopupOverlay";
        public static string panelFreeRevive            = prefix + "pnlFreeRevivPopupOverlay";

    }

    #endregion
}
