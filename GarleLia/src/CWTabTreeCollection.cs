/*
 * Keeps an ordered list of CWTabTree panels on top of CollectionBase's untyped List and exposes
 * typed add, insert, lookup and removal. The owning control is captured once at construction and
 * only read afterwards. Each changing method updates the list first and then calls RaiseEvent, so
 * onChange handlers always see the collection already changed. Replacing an item through the
 * indexer raises no event.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace GarleLia
{

    /// <summary>
    /// Contains a collection for CWTabTree.
    /// </summary>
    public class CWTabTreeCollection : System.Collections.CollectionBase
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used, since nothing else assigns it.
        /// </summary>
        private System.Windows.Forms.Control fOwner;
        /// <summary>
        /// Backing delegate for onChange; it stays null until the first handler is added, which
        /// RaiseEvent checks.
        /// </summary>
        private CWCollectionEventHandler onChangeEvent;

        /// <summary>
        /// Class constructor.
        /// </summary>
        public CWTabTreeCollection():base()
        {
        }
        /// <summary>
        /// Class constructor.
        /// </summary>
        public CWTabTreeCollection(Control parent)
            : base()
        {
            this.fOwner = parent;
        }

        /// <summary>
        /// Occurs when the collection has been changed.
        /// </summary>
        public event CWCollectionEventHandler onChange
        {
            add { onChangeEvent += value; }
            remove { onChangeEvent -= value; }
        }
        /// <summary>
        /// Collection item indexer. 
        /// </summary>
        /// <param name="index">Collection item index.</param>
        public CWTabTree this[int index]
        {
            get
            {
                return (CWTabTree)List[index];
            }
            set
            {
                // Unlike Add or Insert, a replacement here does not notify onChange listeners.
                List[index] = value;
            }
        }
        /// <summary>
        /// Owner of the collection.
        /// </summary>
        /// <returns>Owner.</returns>
        public Control Owner
        {
            get { return fOwner; }
        }
        /// <summary>
        /// Add a CWTabTree to the collection.
        /// </summary>
        public void Add(CWTabTree value)
        {
            List.Add(value);
            // The event fires only after the panel is stored, and carries that panel to the
            // handlers.
            RaiseEvent(CWCollectionEventType.add, value);
        }
        /// <summary>
        /// Check if the item is in the collection.
        /// </summary>
        public bool Contains(CWTabTree value)
        {
            return List.Contains(value);
        }
        /// <summary>
        /// The index of the CWTabTree item.
        /// </summary>
        /// <returns>Index.</returns>
        public int IndexOf(CWTabTree value)
        {
            return List.IndexOf(value);
        }
        /// <summary>
        /// Insert a CWTabTree at a specific index.
        /// </summary>
        public void Insert(int index, CWTabTree value)
        {
            List.Insert(index, value);
            RaiseEvent(CWCollectionEventType.insert, value);
        }
        /// <summary>
        /// Remove a CWTabTree item from the collection.
        /// </summary>
        public void Remove(CWTabTree value)
        {
            List.Remove(value);
            // Removal passes null rather than the removed panel; if value was not in the list
            // nothing changes, yet the event still fires.
            RaiseEvent(CWCollectionEventType.remove, null);
        }
        /// <summary>
        /// Delete item from a specific collection index.
        /// </summary>
        public void RemoveAt(int index)
        {
            // An out-of-range index throws ArgumentOutOfRangeException here, so no notification is
            // sent.
            List.RemoveAt(index);
            RaiseEvent(CWCollectionEventType.removeat, null);
        }
        /// <summary>
        /// Raise the onChange event.
        /// </summary>
        /// <param name="eventType">Action type that was taken.</param>
        /// <param name="tabTree">CWTabTree involved with the action.</param>
        private void RaiseEvent(CWCollectionEventType eventType, CWTabTree tabTree)
        {
            // With no subscribers there is nothing to notify, and invoking the null delegate would
            // throw.
            if (onChangeEvent == null)
                return;
            onChangeEvent(this, new CWCollectionEventArgs(eventType, tabTree));
        }
    }
}
