/*
 * Keeps a stack of objects parented to this pivot, so only the most recently added one is active;
 * removing it reactivates the one beneath.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.MTF.Snapshots
{
    public class SnapshotObjectPivot : MonoBehaviour
    {
        private readonly Stack<GameObject> objectStack = new Stack<GameObject>();

        public void AddObject(GameObject gameObject)
        {
            if (objectStack.Count > 0)
            {
                // A destroyed object on top is dropped instead of hidden.
                if (objectStack.Peek() == null)
                {
                    objectStack.Pop();
                }
                else
                {
                    objectStack.Peek().SetActive(false);
                }
            }

            objectStack.Push(gameObject);
            
            gameObject.transform.SetParent(transform, false);
        }

        public void RemoveObject(GameObject gameObject)
        {            
            gameObject.SetActive(false);
            // Pops without checking which object it removes, so objects must be removed in reverse
            // order of adding.
            objectStack.Pop();

            // Skips destroyed entries so the next live object is the one shown.
            while (objectStack.Count > 0 && objectStack.Peek() == null)
            {
                objectStack.Pop();                
            }

            if (objectStack.Count > 0)
            {
                objectStack.Peek().SetActive(true);
            }
        }
    }
}
