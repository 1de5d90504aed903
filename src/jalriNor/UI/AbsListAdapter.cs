/*
 * Unity component that keeps a pool of child GameObjects (views) in step with a list of data
 * items, and keeps a wrapping cursor over those items. Reset, or its frame-spread version ResetC,
 * walks the items. For each one it reuses the view at the same index or makes a new one through
 * NewView, then passes the pair to the subclass's ResetView. Surplus views are only deactivated,
 * so they can be reused later. New views are cloned from the view at NewViewIndex when one exists;
 * otherwise an empty GameObject is created.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace jalriNor.UI
{
    /// <typeparam name="T">成员类型</typeparam>
    public abstract class AbsListAdapter<T> : MonoBehaviour
    {
        /// <summary>
        /// Public, so Unity can serialize it and fill it in the inspector. The view at index i
        /// shows item i.
        /// </summary>
        public List<GameObject> views = new List<GameObject>();
        protected List<T> items;
        protected int currentIndex;

        public List<GameObject> Views
        {
            get
            {
                return views;
            }
            set
            {
                views = value;
            }
        }

        public List<T> Items
        {
            get
            {
                return items;
            }
            set
            {
                items = value;
            }
        }

        public T GetItem(int index)
        {
            // Returns default(T) instead of throwing when the list is null or the index is out of
            // range.
            return Items == null || index < 0 || index >= Items.Count ? default(T) : Items[index];
        }

        public int GetItemCount()
        {
            return Items == null ? 0 : Items.Count;
        }

        public int GetViewCount()
        {
            return Views == null ? 0 : views.Count;
        }

        public void AddView(GameObject view)
        {
            AddView(GetViewCount(), view);
        }

        /// <summary>
        /// A view already in the list is ignored, even when a different index is given. The index
        /// must be between 0 and the view count, or Insert throws ArgumentOutOfRangeException.
        /// </summary>
        public void AddView(int index, GameObject view)
        {
            if (!views.Contains(view))
            {
                view.transform.parent = this.GetTransform();
                view.transform.localPosition = Vector3.zero;
                // The local transform is reset after reparenting, so the view sits at the
                // container's origin with no rotation and unit scale.
                view.transform.localEulerAngles = Vector3.zero;
                view.transform.localScale = Vector3.one;
                views.Insert(index, view);
                // Pads the index to three digits, so item type Item at index 7 gets the name
                // "Item007"; index 1234 stays "1234".
                view.name = typeof(T).Name + index.ToString("000");
            }
        }

        public virtual Transform GetTransform()
        {
            return transform;
        }

        /// <summary>
        /// Only deactivates the view and keeps it in the list, so GetOrNewView can reactivate it at
        /// the same index later.
        /// </summary>
        public void RemoveView(int index)
        {
            if (index >= 0 && index < GetViewCount())
            {
                GameObject view = views[index];
                view.SetActiveRecursively(false);
            }
        }

        public virtual GameObject GetView(int index)
        {
            if (index >= 0 && index < GetViewCount())
            {
                return Views[index];
            }
            return null;
        }

        /// <summary>
        /// 在loop中可能会用
        /// </summary>
        public virtual GameObject GetOrNewView(int index)
        {
            GameObject view = null;
            if (index >= 0 && index < GetViewCount())
            {
                view = Views[index];
                view.SetActiveRecursively(true);
            }
            else if (index >= GetViewCount())
            {
                view = NewView();
                AddView(index, view);
            }
            // Renames on reuse as well, so the name always matches the index the view is now used
            // for.
            view.name = typeof(T).Name + index.ToString("000");
            return view;
        }

        /// <summary>
        /// With 5 items and 8 views, views 0–4 are reset and shown and views 5–7 are hidden. An
        /// exception for one item is logged, and the loop moves on to the next item.
        /// </summary>
        public virtual void Reset()
        {
            for (int i = 0; i < GetItemCount(); i++)
            {
                try
                {
                    ResetView(i, GetOrNewView(i));
                }
                catch (Exception e)
                {
                    jalriNor.Devs.Logger.E(e);
                }
            }
            // Runs after the first loop, by which point any new views have already been added, so
            // GetViewCount includes them.
            for (int i = GetItemCount(); i < GetViewCount(); i++)
            {
                RemoveView(i);
            }
        }

        /// <summary>
        /// 不能写进 AbsAdapter
        /// </summary>
        public abstract void ResetView(int index, GameObject view);

        /// <summary>
        /// Same steps as Reset, but it yields one frame after each item and each hidden view,
        /// spreading the work across frames. It must be run as a coroutine.
        /// </summary>
        public virtual IEnumerator ResetC()
        {
            for (int i = 0; i < GetItemCount(); i++)
            {
                try
                {
                    ResetView(i, GetOrNewView(i));
                }
                catch (Exception e)
                {

                    jalriNor.Devs.Logger.E(e);
                }
                yield return 0;
            }
            for (int i = GetItemCount(); i < GetViewCount(); i++)
            {
                RemoveView(i);
                yield return 0;
            }
        }

        /// <summary>
        /// With the default NewViewIndex of 0, the first view in the list acts as the template.
        /// AddView resets the transform again after reparenting.
        /// </summary>
        public virtual GameObject NewView()
        {
            GameObject view = null;
            if (views.Count > NewViewIndex())
            {
                view = (GameObject.Instantiate(views[NewViewIndex()])) as GameObject;
            }
            else
            {
                view = new GameObject();
                view.transform.localPosition = Vector3.zero;
                view.transform.localEulerAngles = Vector3.zero;
                view.transform.localScale = Vector3.one;
            }
            return view;
        }

        public virtual int NewViewIndex()
        {
            return 0;
        }

        /// <summary>
        /// Transform.Find returns null for a missing path, and the GetComponent call that follows
        /// then throws NullReferenceException.
        /// </summary>
        public virtual T0 GetChild<T0>(GameObject view, string path) where T0 : Component
        {
            return view.transform.Find(path).GetComponent<T0>();
        }

        /// <summary>
        /// Wraps instead of clamping. With 5 items, setting 5 or 7 gives 0, and setting -1 or -3
        /// gives 4. With an empty list, -1 becomes -1 and GetItem returns default(T). Items must be
        /// non-null before this setter is used.
        /// </summary>
        public virtual int CurrentIndex
        {
            get
            {
                return currentIndex;
            }
            set
            {
                if (value >= Items.Count)
                {
                    currentIndex = 0;
                }
                else if (value < 0)
                {
                    currentIndex = Items.Count - 1;
                }
                else
                {
                    currentIndex = value;
                }
            }
        }

        public T0 GetViewComponent<T0>(GameObject view, string path) where T0 : Component
        {
            return view.transform.Find(path).GetComponent<T0>();
        }

        public virtual T Current()
        {
            return GetItem(CurrentIndex);
        }

        /// <summary>
        /// The increment goes through the setter, so stepping past the last item wraps to 0; Last
        /// likewise wraps from 0 to the end.
        /// </summary>
        public virtual T Next()
        {
            CurrentIndex++;
            return GetItem(CurrentIndex);
        }

        public virtual T Last()
        {
            CurrentIndex--;
            return GetItem(CurrentIndex);
        }

        public virtual T Goto(int index)
        {
            CurrentIndex = index;
            return GetItem(CurrentIndex);
        }
    }
}
