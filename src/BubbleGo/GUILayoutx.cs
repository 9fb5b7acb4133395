/*
 * Draws vertical lists of clickable rows in IMGUI layout and returns the selected row index. The
 * short overloads fill in the skin style named "List Item" and a null double-click callback. They
 * then call one of two identical workers, one for string rows and one for GUIContent rows. Callers
 * pass the index back in on each GUI pass and keep the returned value.
 */
using System;
using UnityEngine;

namespace BubbleGo {
    public class GUILayoutx {

        public delegate void DoubleClickCallback(int index);

        public static int SelectionList(int selected, string[] list)
        {
            return SelectionList(selected, list, "List Item");
        }

        public static int SelectionList(int selected, GUIContent[] list)
        {
            return SelectionList(selected, list, "List Item");
        }

        public static int SelectionList(int selected, string[] list, DoubleClickCallback callback)
        {
            return SelectionList(selected, list, "List Item", callback);
        }

        public static int SelectionList(int selected, string[] list, GUIStyle elementStyle)
        {
            return SelectionList(selected, list, elementStyle, null);
        }

        public static int SelectionList(int selected, GUIContent[] list, DoubleClickCallback callback)
        {
            return SelectionList(selected, list, "List Item", callback);
        }

        public static int SelectionList(int selected, GUIContent[] list, GUIStyle elementStyle)
        {
            return SelectionList(selected, list, elementStyle, null);
        }

        /// <summary>
        /// The selection changes only on a single click inside a row's rect. The first press of a
        /// double click already has clickCount 1, so the row is selected before the callback fires
        /// on the second press. Example: with selected 0, a click on row 2 returns 2. An index
        /// outside the list highlights nothing.
        /// </summary>
        public static int SelectionList(int selected, string[] list, GUIStyle elementStyle, DoubleClickCallback callback)
        {
            for (int i = 0; i < list.Length; i++)
            {
                // GetRect runs on every event type, so the layout pass and the later events see
                // the same rows in the same places.
                Rect r = GUILayoutUtility.GetRect(new GUIContent(list[i]), elementStyle);
                bool hover = r.Contains(Event.current.mousePosition);
                if (hover && Event.current.type == EventType.MouseDown && Event.current.clickCount == 1)
                {
                    selected = i;
                    // Using the event stops other controls from also reacting to this press.
                    Event.current.Use();
                }
                else if (hover && callback != null && Event.current.type == EventType.MouseDown && Event.current.clickCount == 2)
                {
                    callback(i);
                    Event.current.Use();
                }
                else if (Event.current.type == EventType.Repaint)
                {
                    // Drawing happens only on Repaint; hover sets the hover look, and matching the
                    // passed-in index sets the on state.
                    elementStyle.Draw(r, list[i], hover, false, i == selected, false);
                }
            }
            return selected;
        }

        /// <summary>
        /// Same steps as the string overload, with each row's GUIContent used as given.
        /// </summary>
        public static int SelectionList(int selected, GUIContent[] list, GUIStyle elementStyle, DoubleClickCallback callback)
        {
            for (int i = 0; i < list.Length; i++)
            {
                Rect r = GUILayoutUtility.GetRect(list[i], elementStyle);
                bool hover = r.Contains(Event.current.mousePosition);
                if (hover && Event.current.type == EventType.MouseDown && Event.current.clickCount == 1)
                {
                    selected = i;
                    Event.current.Use();
                }
                else if (hover && callback != null && Event.current.type == EventType.MouseDown && Event.current.clickCount == 2)
                {
                    callback(i);
                    Event.current.Use();
                }
                else if (Event.current.type == EventType.Repaint)
                {
                    elementStyle.Draw(r, list[i], hover, false, i == selected, false);
                }
            }
            return selected;
        }
    }
}
