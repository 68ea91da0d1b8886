/*
 * Keeps SideShow applications keyed by their Id and raises ListChanged after every insert, remove,
 * replace or clear, so one handler can track any change to the list.
 */
using System;
using System.Collections.ObjectModel;

#pragma warning disable 1591

namespace Umdf.SideShow.PocketPC
{
    public class SideShowApplicationCollection :
        KeyedCollection<Guid, SideShowApplication>
    {
        private EventHandler _listChanged;
        public event EventHandler ListChanged
        {
            add
            {
                _listChanged += value;
            }
            remove
            {
                _listChanged -= value;
            }
        }

        /// <summary>
        /// Handlers run synchronously after the base change, so they see the updated contents.
        /// </summary>
        protected virtual void OnListChanged()
        {
            if (_listChanged != null)
            {
                _listChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Lookups by Guid use this key. Inserting an application whose Id is already present
        /// throws from the base class before ListChanged is raised.
        /// </summary>
        protected override Guid GetKeyForItem(SideShowApplication item)
        {
            return item.Id;
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            OnListChanged();
        }

        protected override void InsertItem(int index, SideShowApplication item)
        {
            base.InsertItem(index, item);
            OnListChanged();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            OnListChanged();
        }

        protected override void SetItem(int index, SideShowApplication item)
        {
            base.SetItem(index, item);
            OnListChanged();
        }
    }
}
