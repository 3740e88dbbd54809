using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Diagnostics;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;
using Eco.Handles;
using Eco.Handles.Design;


#if DESIGNTOOLS
using Microsoft.DotNet.DesignTools.Client;
using Microsoft.DotNet.DesignTools.Client.Extensibility;
using Microsoft.DotNet.DesignTools.Client.Proxies;
#endif

namespace Eco.Handles.Design
{
#if DESIGNTOOLS
	public class ColumnCollectionEditorInNesting : ColumnCollectionEditor
	{
		public ColumnCollectionEditorInNesting(Type type)
			: base(GetTrueType(type))
		{
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			object v = value;

			ElementHandle handle = null;
			PropertyDescriptor pd = null;


			// Values are edited locally only when they are real objects of this process's handle
			// assembly; a proxy or an instance loaded from another assembly location means the
			// component lives elsewhere and must be rebuilt from its text snapshot.
			bool useNET472SIDE = value is ObjectProxy || value.GetType().Assembly.Location != typeof(ElementHandle).Assembly.Location;

			if (useNET472SIDE)
			{
				var ps = TypeDescriptor.GetProperties(context.Instance);
				pd = ps["TheNet472Net5HandleDataTransfer"];


				// A component without the handle transfer property exposes the nesting transfer
				// property instead, and the columns of the nesting marked by
				// TheNestingIndexUnderChangeOnThe472Side are edited.
				if (pd == null)
				{
					pd = ps["TheNet472Net5NESTINGDataTransfer"];

					string nesting = pd.GetValue(context.Instance) as string;
					handle = ElementHandle.CreateHandleFromDTOString(nesting, provider);
					Nesting nst = handle.Nestings[handle.TheNestingIndexUnderChangeOnThe472Side];
					v = nst.Columns;

				}
				else
				{
					string lightHandle = pd.GetValue(context.Instance) as string;
					handle = ElementHandle.CreateHandleFromDTOString(lightHandle, provider);
					v = handle.Columns;

				}
			}



			object res = base.EditValue(context, provider, v);

			// The edited columns exist only on the rebuilt copy, so its snapshot is written back
			// and the original value is returned rather than the local result.
			if (useNET472SIDE && handle != null)
			{
				pd.SetValue(context.Instance, handle.TheNet472Net5HandleDataTransfer);
				return value;

			}
			else
			{
				return res;
			}


		}

	}
#endif
	public class NorviRenVSModelContextThings
	{
		public void Test()
		{
			Trace.WriteLine("NorviRenVSModelContextThings yes");
			System.Windows.MessageBox.Show("NorviRenVSModelContextThings yes");
		}
		public NorviRenVSModelContextThings()
{
		}

		public Eco.Handles.IHasTypeSystem FindTheTypeSystemContext()
		{
			return null;
		}
	}

}
