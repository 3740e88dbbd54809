/*
 * Designer tree nodes that pass designer data down the tree, order by an integer, and take their
 * icon from the tree view's image list. FixupImages walks the subtree and registers each subclass
 * bitmap once under its key, so the node must sit in a TreeView with an ImageList. The invoke
 * hooks do nothing and refuse by default.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing;
using System.Design;
namespace Eco.Handles.Design
{
    public class ContextAgentTreeNode: TreeNode,System.IComparable
    {
        private DesignerData m_DesignerData;

        public DesignerData DesignerData
        {
            get
            {
                // A node without its own data walks up through ContextAgentTreeNode parents and
                // yields null at the top.
                if (m_DesignerData!=null)
                    return m_DesignerData;
                ContextAgentTreeNode tnParent=this.Parent as ContextAgentTreeNode;
                if (tnParent!=null)
                    return tnParent.DesignerData;
                return null;
            }
            set
            {
                m_DesignerData=value;
                // Only children present now are updated, and each child must be a
                // ContextAgentTreeNode or the cast in foreach throws.
                foreach (ContextAgentTreeNode casNode in Nodes)
                    casNode.DesignerData=value;
            }
        }
    
        public virtual string ToolTip
        {
            get {return String.Empty;}
            set {;}
        }
    
        public virtual string Description
        {
            get {return String.Empty;}
        }

        public int SortOrder
        {
            get {return m_SortOrder;}
            set {m_SortOrder=value;}
        }

        public int CompareTo(Object obj)
        {
            ContextAgentTreeNode node=obj as ContextAgentTreeNode;
            // Any non-node compares equal; otherwise a node with order 5 sorts before one at the
            // default 10.
            if (node==null)
                return 0;
            else
                return SortOrder.CompareTo(node.SortOrder);
        }
    
        public void FixupImages()
        {
            this.InitializeImage();
            foreach (ContextAgentTreeNode child in this.Nodes)
                child.FixupImages();
        }

        protected virtual Bitmap Bitmap()
        {
            return null;
        }

        protected virtual string BitmapKey()
        {
            return null;
        }

        private void InitializeImage()
        {
            Bitmap oBitmap=this.Bitmap();
            string sKey=this.BitmapKey();
            int iImageIndex=0;
            if (oBitmap!=null)
            {
                iImageIndex=base.TreeView.ImageList.Images.IndexOfKey(sKey);
                // Adding only for a missing key gives one entry per key, shared by every node with
                // that key; without a bitmap the index stays 0.
                if (iImageIndex==-1)
                {
                    base.TreeView.ImageList.Images.Add(sKey,oBitmap);
                    iImageIndex=base.TreeView.ImageList.Images.IndexOfKey(sKey);
                }
            }
            base.ImageIndex=iImageIndex;
            base.SelectedImageIndex=iImageIndex;
        }

        public virtual void Invoke()
        {
        }

        public virtual void DragInvoke()
        {
        }

        public virtual bool CanDragInvoke()
        {
            return false;
        }

        public virtual bool CanInvoke()
        {
            return false;
        }

        private int m_SortOrder=10;

    }
}
