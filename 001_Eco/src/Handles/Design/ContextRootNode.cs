/*
 * Root node showing a caption, sorted by the given order, whose icon is the toolbox bitmap of the
 * holder type passed in. The key is that type's name, so roots built from the same holder type
 * share one image-list entry.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
namespace Eco.Handles.Design
{
    class ContextRootNode:ContextAgentTreeNode
    {
        public ContextRootNode(Type bitmapHoldertype,String caption,int sortOrder)
        {
            EnsureToolboxItem(bitmapHoldertype);
            Text=caption;
            SortOrder=sortOrder;
        }
        private void EnsureToolboxItem(Type bitmapHoldertype)
        {
            m_Key=bitmapHoldertype.ToString();
            m_ToolboxItem=new ToolboxItem(bitmapHoldertype);
        }
        protected override Bitmap Bitmap()
        {
            return m_ToolboxItem.Bitmap;
        }
        protected override String BitmapKey()
        {
            return m_Key;
        }
        ToolboxItem m_ToolboxItem;
        string m_Key;
    }
}
