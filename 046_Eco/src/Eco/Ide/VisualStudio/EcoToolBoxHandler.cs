/*
 * Refreshes the Eco entries in the Visual Studio toolbox by first removing and then re-adding
 * every toolbox item found in a fixed list of assemblies. Each assembly has a default category,
 * and a static dictionary lets single types override it. When an item is added, a matching bitmap
 * is attached to it if one is embedded in this assembly.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using Eco.Handles;
using System.Collections.Generic;
using OLEInterop = Microsoft.VisualStudio.OLE.Interop;
using System.Drawing.Design;

namespace Eco.Ide.VisualStudio
{
    static class EcoToolBoxHandler
    {
        public static void RefreshToolboxItems(IToolboxService tbxService)
        {
            // Removing first keeps the re-add from leaving the same items in the toolbox twice.
            InstallRemoveToolboxItems(true, tbxService);
            InstallRemoveToolboxItems(false, tbxService);
        }

        private static void InstallRemoveToolboxItems(Assembly assembly, String category, bool remove, IToolboxService tbxService)
        {
            if (assembly == null)
                return;
            // Lists the toolbox items that the design library finds in the assembly; a null
            // assembly has already returned above.
            ICollection tbic = ToolboxService.GetToolboxItems(assembly, null);
            foreach (ToolboxItem tbi in tbic)
            {
                if (remove)
                    tbxService.RemoveToolboxItem(tbi);
                else
                {
                    string cat = category;
                    // A per-type category overrides the assembly's default. For example,
                    // Eco.Persistence.PersistenceMapperXml goes under "NorviRen 7.2 Persistence"
                    // even when its assembly is listed under EcoCategory.
                    if (ComponentCategories.ContainsKey(tbi.TypeName))
                        cat = ComponentCategories[tbi.TypeName];
                    // The bitmap is set before AddToolboxItem so the toolbox shows the custom
                    // image.
                    DoBitmap(tbi);
                    tbxService.AddToolboxItem(tbi, cat);
                }
            }
        }

        /// <summary>
        /// Looks up an embedded resource named after the item's type. For the type
        /// Eco.Handles.ElementHandle that is
        /// "Eco.Modlr.IdeIntegration.Resources.Eco.Handles.ElementHandle.bmp". If no such resource
        /// exists, the stream is null and the item keeps its default bitmap.
        /// </summary>
        static void DoBitmap(ToolboxItem item)
        {
            using (Stream stream = typeof(EcoToolBoxHandler).Assembly.GetManifestResourceStream("Eco.Modlr.IdeIntegration.Resources." + item.TypeName + ".bmp"))
            {
                if (stream != null)
                {
                    item.Bitmap = new System.Drawing.Bitmap(stream);
                    // OriginalBitmap gets the same image, so both properties show the custom
                    // bitmap.
                    item.OriginalBitmap = item.Bitmap;
                }
            }
        }

        static void InstallRemoveToolboxItems(bool remove, IToolboxService tbxService)
        {
            // The indexer assigns rather than adds, so filling the overrides on every call does
            // not fail on keys that are already there. They must be filled before the per-assembly
            // loop reads them.
            ComponentCategories["Eco.Persistence.PersistenceMapperXml"] = PersistenceCategory;
            ComponentCategories["Eco.Persistence.PersistenceMapperMemory"] = PersistenceCategory;
            ComponentCategories["Eco.Persistence.PersistenceMapperWCFClient"] = PersistenceCategory;

            // Each type only serves to find its assembly. If two listed types live in the same
            // assembly, that assembly's items are processed again.
            Type object_type = typeof(Eco.Handles.ElementHandle);
            Assembly assembly = object_type.Assembly;
            InstallRemoveToolboxItems(assembly, EcoCategory, remove, tbxService);

            object_type = typeof(Eco.Persistence.PersistenceMapperProvider);
            assembly = object_type.Assembly;
            InstallRemoveToolboxItems(assembly, PersistenceCategory, remove, tbxService);

            object_type = typeof(Eco.Persistence.PersistenceMapperSqlServer);
            assembly = object_type.Assembly;
            InstallRemoveToolboxItems(assembly, PersistenceCategory, remove, tbxService);

            object_type = typeof(Eco.Persistence.PersistenceMapperMySql);
            assembly = object_type.Assembly;
            InstallRemoveToolboxItems(assembly, PersistenceCategory, remove, tbxService);

            object_type = typeof(Eco.Handles.CurrencyManagerHandle);
            assembly = object_type.Assembly;
            InstallRemoveToolboxItems(assembly, EcoCategory, remove, tbxService);

            object_type = typeof(NorviRen.LinqExtender.netStandard.NorviRenGACInfo);
            assembly = object_type.Assembly;
            InstallRemoveToolboxItems(assembly, EcoCategory, remove, tbxService);
        }

        /// <summary>
        /// Toolbox tab names: general Eco components go under the first, persistence mappers under
        /// the second.
        /// </summary>
        private const string EcoCategory = "NorviRen 7.2";
        private const string PersistenceCategory = "NorviRen 7.2 Persistence";

        /// <summary>
        /// Static and shared by all calls; it maps a full type name to the category that replaces
        /// its assembly's default.
        /// </summary>
        static Dictionary<string, string> ComponentCategories = new Dictionary<string, string>();
    }
}
