/*
 * Unity component holding a list of items and a cursor over it, exposed through IUISelector.
 * Setting CurrentIndex wraps instead of clamping: any value at or beyond the end becomes 0, and
 * any negative value becomes the last index, so Next and Last cycle. For example, with 3 items,
 * Next from 2 gives 0. Items must be assigned before the cursor moves, because the setter reads
 * Items.Count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace jalriNor.UI
{
    /// <typeparam name="T">成员类型</typeparam>
    public abstract class AbsListSelector<T> : MonoBehaviour, IUISelector<T>
    {
        protected List<T> items;
        protected int currentIndex;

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

        public int CurrentIndex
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

        /// <summary>
        /// Returns default(T) for a null list or an out-of-range index, so Current is safe to call
        /// on an empty selector.
        /// </summary>
        public T GetItem(int index)
        {
            return Items == null || index < 0 || index >= Items.Count ? default(T) : Items[index];
        }

        public T Current()
        {
            return GetItem(CurrentIndex);
        }

        public T Next()
        {
            CurrentIndex++;
            return GetItem(CurrentIndex);
        }

        public T Last()
        {
            CurrentIndex--;
            return GetItem(CurrentIndex);
        }

        public T Goto(int index)
        {
            CurrentIndex = index;
            return GetItem(CurrentIndex);
        }
    }
}
