/*
 * Generic base for screens in which T is the concrete view type, so each T gets its own static
 * Current, prefab Path and ViewInfo. Awake sets Current and parents the object under
 * ViewRoot.Main. Escape is handled only by the view currently on top of ViewRoot, and only while
 * no ViewTransition exists.
 */
using UnityEngine;
namespace BubbleGo
{
    public class View<T> : BaseView where T : View<T>
    {
        public static T Current = null;

        public override void EXOnDestroy()
        {
            base.EXOnDestroy();
            Current = null;
        }

        public override void EXAwake()
        {
            base.EXAwake();
            Current = this.GetComponent<T>();
            transform.SetParent(ViewRoot.Main.transform, false);
        }

        /// <summary>
        /// Path is declared before Info, so it is initialised first; Info's creator loads the
        /// prefab at "View/" plus the type name, for example View/TeachGameView.
        /// </summary>
        protected static string Path = "View/" + typeof(T).Name;
        public static ViewInfo Info = new ViewInfo(Path, Create);
        
        public override void EXUpdate()
        {
            base.EXUpdate();
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (ViewRoot.Main.CurrentView is T && ViewTransition.Instance == null)
                {
                    // Both the plain name and the "(Clone)" name of an instantiated select-level
                    // view are matched; either one sends the game to the main scene instead of
                    // calling OnCurrentViewESC.
                    if (ViewRoot.Main.CurrentViewName == "SelectLevelView(Clone)" 
                        || ViewRoot.Main.CurrentViewName == "SelectLevelView")
                    {
                        Debug.Log("跳转到主场景");
                        UIMain.EnterGameScreen(UIMain.GameScreenNameEnum.MainScene.ToString());
                    }
                    else
                    {
                        OnCurrentViewESC();
                    }
                }
            }
        }

        protected static void Create()
        {
            PrefabManager.New(Path);
        }

    }


    public class ViewInfo
    {
        public string Path;
        private System.Action createMethod;

        public ViewInfo(string path, System.Action create)
        {
            Path = path;
            createMethod = create;
        }

        /// <summary>
        /// Only triggers creation; nothing is returned.
        /// </summary>
        public void GetInstance()
        {
            if (createMethod != null)
            {
                createMethod();
            }
        }
    }
}
