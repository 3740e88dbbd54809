using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;

namespace Eco.Handles.Design 
{
	/// <summary>
	/// Base designer for handles, offering a verb that creates default columns.
	/// </summary>
	/// <exclude/>
	public abstract class HandlesDesigner : NotifyingDesigner 
	{
		/// <summary>
		/// Verb to create default columns
		/// </summary>
		protected void OnCreateDefaultColumns(object sender, System.EventArgs e)
		{
			IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
			IComponentChangeService changeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));

			// Created before the check, so a commit happens even when the component has no
			// CreateDefaultColumns method.
			DesignerTransaction transaction = host.CreateTransaction(DesignStringRes.sElementHandleDesignerTransactionName);

			// Wrap the two changes below in a transaction so it looks like one
			// atomic change to the user.
			//
			using (transaction) 
			{
				// Found by reflection so any handle type offering a public CreateDefaultColumns
				// qualifies; with overloads of that name this throws.
				MethodInfo m = this.Component.GetType().GetMethod("CreateDefaultColumns");
				if (m!=null) 
				{
					// Changing and Changed bracket the call so undo and serialization pick up the
					// new columns.
					changeService.OnComponentChanging(Component, null);
					m.Invoke(Component, new object[]{});
					changeService.OnComponentChanged(Component, null, null, null); 
				}

				transaction.Commit();
			}
		}

		public override DesignerVerbCollection Verbs
		{
			get
			{
				// A single verb; raise the count when adding another one.
				int verbCount = 1;
				DesignerVerb[] verbs = new DesignerVerb[verbCount];
				int i = 0;
				verbs[i++] = new DesignerVerb(DesignStringRes.sCreateDefaultColumnsVerb, new EventHandler(OnCreateDefaultColumns));
				return new DesignerVerbCollection(verbs);
			}
		}
	}

}
