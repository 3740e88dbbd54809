/*
 * Buffers menu items and separators requested before a real menu service exists, then replays them
 * into it. QueuedMenuService stores each request as a MenuItemDef. When EcoIdeIntegration
 * registers the real IMenuService, Dequeue sorts the buffer by preferred sort order, collapses
 * runs of adjacent separators, and forwards each remaining entry to the new service.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;

namespace Eco.Ide
{
    internal class QueuedMenuService : IMenuService
    {
        /// <summary>
        /// Filled in call order, and only sorted and thinned when Dequeue runs. The list is not
        /// cleared after the replay.
        /// </summary>
        private List<MenuItemDef> menuItemQueue = new List<MenuItemDef>();

        internal QueuedMenuService()
        {
        }

        void IMenuService.AddMenuItem(string name, string caption, EventHandler onClick, EventHandler onPopup, object bitmap, int preferedSortOrder)
        {
            menuItemQueue.Add(new MenuItemDef(name, caption, onClick, onPopup, bitmap, preferedSortOrder));
        }

        void IMenuService.AddSeparator(string name, int preferedSortOrder)
        {
            menuItemQueue.Add(new MenuItemDef(name, preferedSortOrder));
        }

        internal void Dequeue(IMenuService menuService)
        {
            // List.Sort is not stable, so entries with equal sort order may be replayed in a
            // different order than they were added.
            menuItemQueue.Sort();

            // Walking backwards keeps RemoveAt from shifting unchecked entries. For example,
            // sep10, sep20, item30 compares sep20 with sep10 at i = 1 and removes sep20, leaving
            // sep10, item30. A single leading or trailing separator is kept.
            for (int i = menuItemQueue.Count - 1; i > 0; i--)
            {
                if (menuItemQueue[i].IsSeparator && menuItemQueue[i - 1].IsSeparator)
                    menuItemQueue.RemoveAt(i);
            }

            foreach (MenuItemDef def in menuItemQueue)
                def.Dequeue(menuService);
        }
    }

    /// <summary>
    /// Record of one queued request. It is either an item with caption, handlers and bitmap, or a
    /// separator holding only a name and sort order.
    /// </summary>
    public class MenuItemDef : IComparable<MenuItemDef>
    {
        protected readonly string m_Caption;

        public string Caption
        {
            get
            {
                return m_Caption;
            }
        }

        protected readonly string m_Name;

        protected readonly EventHandler m_OnClick;

        protected readonly EventHandler m_OnPopup;

        private readonly object m_Bitmap;

        private readonly bool m_IsSeparator;

        public bool IsSeparator
        {
            get { return m_IsSeparator; }
        }

        private int m_PreferedSortOrder;

        public MenuItemDef(string name, string caption, EventHandler onClick, EventHandler onPopup, object bitmap, int preferedSortOrder)
        {
            m_Caption = caption;
            m_Name = name;
            m_OnClick = onClick;
            m_OnPopup = onPopup;
            m_Bitmap = bitmap;
            m_PreferedSortOrder = preferedSortOrder;
        }

        /// <summary>
        /// For a separator, the caption, handlers and bitmap stay null.
        /// </summary>
        public MenuItemDef(string name, int preferedSortOrder)
        {
            m_Name = name;
            m_PreferedSortOrder = preferedSortOrder;
            m_IsSeparator = true;
        }

        /// <summary>
        /// Calls the same IMenuService method that queued the entry, with the stored arguments.
        /// </summary>
        internal void Dequeue(IMenuService menuService)
        {
            if (m_IsSeparator)
                menuService.AddSeparator(m_Name, m_PreferedSortOrder);
            else
                menuService.AddMenuItem(m_Name, m_Caption, m_OnClick, m_OnPopup, m_Bitmap, m_PreferedSortOrder);
        }

        /// <summary>
        /// Turns m_Bitmap into a GDI bitmap handle. A Bitmap is used directly. For any other
        /// object, its type's ToolboxBitmapAttribute image is used if that image is a Bitmap.
        /// Otherwise IntPtr.Zero is returned. The handle from GetHbitmap is a new GDI object the
        /// caller must release.
        /// </summary>
        protected IntPtr GetBitmapPointer()
        {
            IntPtr bitmapPointer = IntPtr.Zero;
            Bitmap bitmap = m_Bitmap as Bitmap;
            if (bitmap == null && m_Bitmap != null)
            {
                object[] attribarray = m_Bitmap.GetType().GetCustomAttributes(typeof(System.Drawing.ToolboxBitmapAttribute), false);
                // Only the first matching attribute is used, and inherited attributes are not
                // searched.
                if (attribarray.Length > 0)
                    bitmap = (attribarray[0] as ToolboxBitmapAttribute).GetImage(m_Bitmap, false) as Bitmap;
            }

            if (bitmap != null)
                bitmapPointer = bitmap.GetHbitmap();

            return bitmapPointer;
        }

        #region IComparable<MenuItemDef> Members

        /// <summary>
        /// Orders by preferred sort order alone, so item must not be null. Items and separators
        /// with equal values compare as equal.
        /// </summary>
        int IComparable<MenuItemDef>.CompareTo(MenuItemDef item)
        {
            return m_PreferedSortOrder.CompareTo(item.m_PreferedSortOrder);
        }

        #endregion IComparable<MenuItemDef> Members
    }
}
