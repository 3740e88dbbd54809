/*
 * Walks the item tree of every project in a solution, depth first, and calls a callback for each
 * node it visits. TraverseAllSolutionItemsFlat enumerates the projects one at a time and starts
 * EnumHierarchyItemsFlat at each project root with depth 0. EnumHierarchyItemsFlat processes a
 * node and then steps through its children by first-child and next-sibling properties, recursing
 * only below the depth limit. A flag switches between all children and visible children only. A
 * failing HRESULT from the enumeration or the property calls throws.
 */
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using System;

namespace Eco.VsWizards
{
    public static class SolutionTraverser
    {
        /// <summary>
        /// The callback gets the hierarchy, the item id and the depth, where a project root is 0.
        /// </summary>
        public delegate void ProcessHierarchyNode(IVsHierarchy hierarchy, uint itemid, int recursionLevel);

        public static void TraverseAllSolutionItemsFlat(IVsSolution solution, int maxRecursionLevel, bool visibleNodesOnly, ProcessHierarchyNode processNodeFunc)
        {
            if (solution != null)
            {
                // Get an enumeration of all projects in the solution.
                IEnumHierarchies ppenum;
                // An empty project type GUID with EPF_ALLPROJECTS applies no type filter, so every
                // project is returned.
                Guid guidprojectType = Guid.Empty;
                int hResult = solution.GetProjectEnum((uint)__VSENUMPROJFLAGS.EPF_ALLPROJECTS, ref guidprojectType, out ppenum);
                ErrorHandler.ThrowOnFailure(hResult);

                if (hResult == VSConstants.S_OK && ppenum != null)
                {
                    // Enumerate all projects in the solution.
                    uint celt = 1;
                    uint pceltFetched;
                    IVsHierarchy[] phierarchy = new IVsHierarchy[1];

                    // Projects are fetched one at a time, and the loop ends when a fetch returns
                    // anything but S_OK or fewer than one item.
                    while (ppenum.Next(celt, phierarchy, out pceltFetched) == VSConstants.S_OK && pceltFetched == celt)
                    {
                        // Enumerate items in the project
                        EnumHierarchyItemsFlat(VSConstants.VSITEMID_ROOT, phierarchy[0], 0, maxRecursionLevel, visibleNodesOnly, processNodeFunc);
                    }
                }
            }
        }

        public static void EnumHierarchyItemsFlat(uint itemid, IVsHierarchy hierarchy, int recursionLevel,
                                                int maxRecursionLevel, bool visibleNodesOnly, ProcessHierarchyNode processNodeFunc)
        {
            // Process this node
            processNodeFunc(hierarchy, itemid, recursionLevel);

            // Children are visited only while this incremented level is below maxRecursionLevel.
            // With a maximum of 1, only the root is processed; with 2, the root (level 0) and its
            // children (level 1) are processed, but not the grandchildren.
            recursionLevel++;

            int hResult;
            object pvar = null;

            // Get first child node.
            hResult = hierarchy.GetProperty(itemid, visibleNodesOnly ? (int)__VSHPROPID.VSHPROPID_FirstVisibleChild : (int)__VSHPROPID.VSHPROPID_FirstChild, out pvar);
            ErrorHandler.ThrowOnFailure(hResult);

            if (hResult == VSConstants.S_OK)
            {
                // Traverse child nodes
                uint childId = GetItemId(pvar);
                while (childId != VSConstants.VSITEMID_NIL)
                {
                    // Enumerate children of this node if we did not reach max recursion
                    if (recursionLevel < maxRecursionLevel)
                        EnumHierarchyItemsFlat(childId, hierarchy, recursionLevel, maxRecursionLevel,
                                                    visibleNodesOnly, processNodeFunc);

                    hResult = hierarchy.GetProperty(childId, visibleNodesOnly ? (int)__VSHPROPID.VSHPROPID_NextVisibleSibling : (int)__VSHPROPID.VSHPROPID_NextSibling, out pvar);
                    if (hResult == VSConstants.S_OK)
                    {
                        childId = GetItemId(pvar);
                    }
                    else
                    {
                        ErrorHandler.ThrowOnFailure(hResult);
                        break;
                    }
                }
            } // End traverse child nodes
        }

        /// <summary>
        /// Converts a boxed item id of any of several integer types to uint, and maps null or any
        /// other type to VSITEMID_NIL. A boxed int -1 becomes 0xFFFFFFFF, which equals
        /// VSITEMID_NIL, so it ends the sibling loop.
        /// </summary>
        private static uint GetItemId(object pvar)
        {
            if (pvar == null) return VSConstants.VSITEMID_NIL;

            if (pvar is int) return (uint)(int)pvar;
            if (pvar is uint) return (uint)pvar;
            if (pvar is short) return (uint)(short)pvar;
            if (pvar is ushort) return (ushort)pvar;
            if (pvar is long) return (uint)(long)pvar;
            return VSConstants.VSITEMID_NIL;
        }
    }
}
