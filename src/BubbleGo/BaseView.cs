/*
 * Common base for screens. Awake stores the most recently awakened view in the static Instance,
 * and the virtual methods give each screen default show, hide, remove and back behaviour that
 * subclasses can override.
 */
using UnityEngine;
using UnityEngine.Events;

namespace BubbleGo
{
    public class BaseView : EXMonoBehaviour
    {
        public static BaseView Instance;

        public override void EXAwake()
        {
            base.EXAwake();
            Instance = this;
        }

        public virtual void ReturnLastView()
        {
            // Popping one view off the stack is deferred to the callback handed to
            // ViewTransition.Cover instead of happening immediately.
            ViewTransition.Cover(() =>
            {
                ViewRoot.Main.ReturnLastView(1);
            }, 0f);
        }

        public virtual void Remove()
        {
            ViewRoot.Main.RemoveCurrentView();
        }

        public virtual void Show()
        {
            this.gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            this.gameObject.SetActive(false);
        }

        public virtual void Refresh()
        {
        }

        public virtual void OnCurrentViewESC()
        {

        }
    }
}
