/*
 * Binding list that adds a batch of items with the per-item change events held back, then raises
 * one Reset event so bound controls refresh once.
 */
using System.Collections.Generic;

namespace wsprlinux
{
    public class kmBindingList<T> : System.ComponentModel.BindingList<T>
    {
        public void kmAdd(IEnumerable<T> list)
        {
            supressnotify = true;
            foreach (T item in list)
            {
                Add(item);
            }
            supressnotify = false;
            OnListChanged(
                new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.Reset, 0));
        }

        /// <summary>
        /// Mutes every change notification raised during kmAdd, not only those of its own Adds.
        /// </summary>
        bool supressnotify;
        protected override void OnListChanged(System.ComponentModel.ListChangedEventArgs e)
        {
            if (!supressnotify)
                base.OnListChanged(e);
        }
    }
}
