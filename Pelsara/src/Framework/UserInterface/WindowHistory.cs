/*
 * Keeps the ordered list of opened windows, oldest first and newest last. Push appends a window
 * unless it is already on top. When going back, it first cuts the list to where that window, or
 * its group, last appeared. The Peek methods read from the newest end. ToString caches a " > "
 * joined list of names, which Push and RemoveLast reset.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Pelsara.Framework.UserInterface
{
    public class WindowHistory
    {
        private string asString;
        private readonly List<Window> history = new List<Window>();

        public int Count => history.Count;
        
        public void Clear()
        {
            history.Clear();
        }

        public void Push(Window window, bool goBackInHistory)
        {
            // Pushing the window that is already on top changes nothing.
            if (history.Count > 0 && history[history.Count - 1] == window)
            {
                return;
            }
            
            asString = null;
            
            // Example: with A > B > C, pushing B while going back finds B at index 1, removes B
            // and C, then appends B, giving A > B. For IgnoreInGroup windows the cut is at the
            // newest window of the same group, so the new window replaces that one and everything
            // after it. With no match the window is only appended.
            if (goBackInHistory && history.Count > 0)
            {
                int index;
                
                if (window.HistoryMode == HistoryMode.IgnoreInGroup)
                {
                    index = LastIndexOfGroup(window.Group);
                }
                else
                {
                    index = history.LastIndexOf(window);
                }

                if (index >= 0)
                { 
                    history.RemoveRange(index, history.Count - index);
                }
            }

            history.Add(window);
        }

        private int LastIndexOfGroup(WindowGroup group)
        {
            for (int i = history.Count - 1; i >= 0; i--)
            {
                if (history[i].Group == group)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Removes only the newest occurrence; earlier copies of the window stay.
        /// </summary>
        public void RemoveLast(Window window)
        {
            asString = null;
            for (int i = history.Count - 1; i >= 0; i--)
            {
                if (history[i] == window)
                {
                    history.RemoveAt(i);
                    break;
                }
            }
        }

        public Window Peek()
        {
            int index = history.Count - 1;

            if (index < 0)
            {
                return null;
            }

            Window window = history[index];
            return window;
        }

        /// <summary>
        /// Lists windows newest first, each only once; a null group yields an empty list.
        /// </summary>
        public List<Window> PeekGroup(WindowGroup group)
        {
            List<Window> windows = new List<Window>();
            
            if (group == null)
            {
                return windows;
            }

            for (int i = history.Count - 1; i >= 0; i--)
            {
                if (history[i].Group == group)
                {
                    if (!windows.Contains(history[i]))
                    {
                        windows.Add(history[i]);
                    }
                }
            }

            return windows;
        }

        public IList<Window> AsList()
        {
            // Returns the internal list itself, not a copy.
            return history;
        }

        /// <summary>
        /// Must run inside Unity's OnGUI pass; draws the history string in black at the bottom
        /// left, 10 pixels from the edge.
        /// </summary>
        public void OnGUI()
        {
            GUILayout.BeginArea(new Rect(0f, 0f, Screen.width, Screen.height));

            GUILayout.BeginHorizontal();
            GUILayout.Space(10f);
            GUILayout.BeginVertical();
            GUILayout.FlexibleSpace();
            GUI.color = Color.black;

            GUILayout.Label(ToString());

            GUILayout.EndVertical();
            GUILayout.EndHorizontal();
            GUILayout.EndArea();
        }

        public override string ToString()
        {
            if (asString != null)
            {
                return asString;
            }

            StringBuilder builder = new StringBuilder();
            
            for (int i = 0; i < history.Count; i++)
            {
                Window window = history[i];
                builder.Append(window.ID.Name);

                if (i < history.Count - 1)
                {
                    builder.Append(" > ");
                }
            }

            asString = builder.ToString();
            
            return asString;
        }
        
        /// <summary>
        /// Collects the top window, then walks toward older entries. Each window whose layer order
        /// is below that of the last one added is collected, stopping after a layer with order 0.
        /// Example: a top window at order 2, followed by older orders 2, 1, 3 and 0, yields the top
        /// window and the ones at 1 and 0.
        /// </summary>
        public List<Window> PeekWithWindowsBelow()
        {
            List<Window> windows = new List<Window>();

            Window window = Peek();
            windows.Add(window);

            WindowLayer currentLayer = window.Layer;
            
            for (int i = 1; i < Count; i++)
            {
                Window olderWindow = history[history.Count - 1 - i];

                if (olderWindow.Layer.Order < currentLayer.Order)
                {
                    windows.Add(olderWindow);
                    
                    currentLayer = olderWindow.Layer;
                    
                    if (currentLayer.Order == 0)
                    {
                        break;
                    }
                }
            }

            return windows;
        }
    }
}
