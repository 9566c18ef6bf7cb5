/*
 * Object pool for Node clones of one reference prefab. elements holds every clone ever created and
 * is kept partitioned: slots 0..index are in use, and each clone's pool index equals its slot.
 * Create hands out slot index+1 and instantiates only when that runs past capacity; Destroy swaps
 * the freed slot with the last used one. activeElements mirrors the in-use clones for iteration,
 * pausing and clearing. Subclasses hook in through Subscribe, Unsubscribe and CreateStartElements.
 */
using System.Collections.Generic;

using UnityEngine;

using Telretor.Entities;

namespace Telretor
{
    public class Pool : ISubscribable
    {
        protected Node parent;
        protected Node reference;

        protected List<Node> elements;
        protected List<Node> activeElements;

        /// <summary>
        /// count is the number of in-use clones, and capacity the number instantiated, which is
        /// always elements.Count; index is the last in-use slot, or -1 when none is in use.
        /// </summary>
        protected int count;
        protected int capacity;
        protected int index = -1;

        public Pool(Node reference)
        {
            this.reference = reference;

            elements = new List<Node>();
            activeElements = new List<Node>();

            // Both calls are virtual and run from this constructor, so a subclass override
            // executes before the subclass constructor body has set its own fields.
            CreateStartElements();

            Subscribe();
        }

        public virtual void Subscribe()
        {
        }

        public virtual void Unsubscribe()
        {
        }

        protected virtual void CreateStartElements()
        {
            // The start count comes from the reference node; zero leaves the pool empty until the
            // first Create.
            for(int i = 0; i < reference.GetPoolStartElementsCount(); i++)
            {
                CreateElement();
            }
        }

        public Node Create()
        {
            // Example: with capacity 2 and index 1, index becomes 2, which is past the last clone,
            // so one more clone is instantiated at slot 2 before it is handed out.
            index++;
            count++;

            if(index >= capacity)
            {
                CreateElement();
            }

            // Reuses the clone in slot index; Create(true) here is the Node's own Create, not this
            // method.
            var element = Element().Create(true) as Node;
            element.SetPool(this);

            activeElements.Add(element);

            // After activation, every MonoBehaviour under the node that is in a valid scene and
            // implements ISubscribable is subscribed, including the node itself if it qualifies.
            var components = element.GetComponentsInChildren(typeof(MonoBehaviour));
            foreach(var component in components)
            {
                if(component.gameObject.scene.IsValid())
                {
                    if(typeof(ISubscribable).IsAssignableFrom(component.GetType()))
                    {
                        (component as ISubscribable).Subscribe();
                    }
                }
            }

            return element;
        }

        /// <summary>
        /// index is a slot in elements and matches the node's pool index. Example: with slots 0..2
        /// in use and this.index at 2, Destroy(0) swaps slots 0 and 2, renumbers both, and leaves
        /// slots 0..1 in use with the freed clone parked at slot 2.
        /// </summary>
        public void Destroy(int index)
        {
            Element(index).Unsubscribe();
            // Looked up before the swap, so the element removed from activeElements is the one
            // being freed.
            activeElements.Remove(Element(index));

            if(this.index >= 0)
            {
                Swap(index, this.index);

                // After Swap, Element(index) is the moved in-use clone and Element(this.index) is
                // the freed one; each gets its new slot number.
                Element(index).SetPoolIndex(index);
                Element(this.index).SetPoolIndex(this.index);

                count--;
                this.index--;
            }
        }

        public void CreateElement()
        {
            // The new clone's pool index is its slot, the current capacity, taken before capacity
            // grows.
            var element = Object.Instantiate(reference) as Node;
            element.SetPoolIndex(capacity);

            elements.Add(element);

            capacity++;
        }

        public void DestroyElement()
        {
        }

        public Node Element()
        {
            return Element(index);
        }

        public Node Element(int index)
        {
            return elements[index];
        }

        public List<Node> GetElements()
        {
            return elements;
        }

        [System.Obsolete("The API have been superseded by GetActiveElements.", true)]
        public List<Node> GetPooledElements()
        {
            return GetActiveElements();
        }

        public List<Node> GetActiveElements()
        {
            return activeElements;
        }

        public Node GetReference()
        {
            return reference;
        }

        /// <summary>
        /// Returns every in-use clone without swapping, since they already occupy slots 0..index;
        /// index drops once per clone, back to -1, so the next Create reuses slot 0.
        /// </summary>
        public void Clear()
        {
            foreach(var element in activeElements)
            {
                element.SetPooled(false);

                element.Unsubscribe();
                element.Destroy(false);

                element.SetPooled(true);

                index--;
            }

            activeElements.Clear();
            count = 0;
        }

        /// <summary>
        /// Exchanges list slots only; callers renumber pool indices themselves, as Destroy does.
        /// </summary>
        protected void Swap(int index1, int index2)
        {
            var element = elements[index1];

            elements[index1] = elements[index2];
            elements[index2] = element;
        }

        /// <summary>
        /// Acts only on in-use clones; parked clones are left alone, and Resume below follows the
        /// same rule.
        /// </summary>
        public virtual void Pause()
        {
            foreach (var element in GetActiveElements())
            {
                element.Pause();
            }
        }

        public virtual void Resume()
        {
            foreach (var element in GetActiveElements())
            {
                element.Resume();
            }
        }
    }
}
