/*
 * Designer for a DefaultORMappingBuilder that offers seven context verbs. Three verbs set a
 * compatibility mode and four set the id key defaults: auto-increment, Guid, Int32 and Int64. Each
 * verb handler calls a Set method that wraps the change to the builder in a named designer
 * transaction. The change is bracketed by component changing and changed notifications, so the
 * host treats it as a single recorded change. Every Set method casts Component to
 * DefaultORMappingBuilder, so the designer must be attached to that type.
 */
using System;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using Eco.Persistence.ORMapping;
using Eco.Windows.Forms;

namespace Eco.Persistence.Design
{
	[ComVisible(false)]
	public class DefaultORMappingBuilderDesigner : ComponentDesigner
	{
		public DefaultORMappingBuilderDesigner()
		{
		}
        /// <summary>
        /// Order matters here. OnComponentChanging must come before the mutation and
        /// OnComponentChanged after it, both inside the transaction, followed by Commit. If the
        /// builder call throws, Commit is skipped and disposing the uncommitted transaction cancels
        /// it.
        /// </summary>
        internal void SetCompatibilityMode(EcoCompatibilityMode compatibilityMode)
        {
            // Precondition: the component must be sited in a host that supplies both IDesignerHost
            // and IComponentChangeService. The results are used without a null check.
            IDesignerHost host = (IDesignerHost)this.GetService(typeof(IDesignerHost));
            IComponentChangeService componentChangeService =
                (IComponentChangeService)GetService(typeof(IComponentChangeService));

            DesignerTransaction transaction =
                host.CreateTransaction(PersistenceStringRes.sSQLConfigDesignerTransactionName);
            using (transaction)
            {
                // A null member tells listeners that the whole component may change, not just one
                // property.
                componentChangeService.OnComponentChanging(this.Component, null);
                ((DefaultORMappingBuilder)this.Component).SetEcoCompatibilityMode(compatibilityMode);
                componentChangeService.OnComponentChanged(this.Component, null, null, null);
                transaction.Commit();
            }
        }

		/// <summary>
		/// Uses the same transaction and notification sequence as SetCompatibilityMode, but applies
		/// the auto-increment id defaults.
		/// </summary>
		internal void SetAutoIncKey()
		{
			IDesignerHost host = (IDesignerHost)this.GetService(typeof(IDesignerHost));
			IComponentChangeService componentChangeService =
				(IComponentChangeService)this.GetService(typeof(IComponentChangeService));

			DesignerTransaction transaction =
				host.CreateTransaction(PersistenceStringRes.sSQLConfigDesignerTransactionName);
			using (transaction)
			{
				componentChangeService.OnComponentChanging(this.Component, null);
				((DefaultORMappingBuilder)this.Component).SetAutoIncIdDefaults();
				componentChangeService.OnComponentChanged(this.Component, null, null, null);
				transaction.Commit();
			}
		}

		/// <summary>
		/// Same sequence, applying the Int32 id defaults.
		/// </summary>
		internal void SetInt32Key()
		{
			IDesignerHost host = (IDesignerHost)this.GetService(typeof(IDesignerHost));
			IComponentChangeService componentChangeService =
				(IComponentChangeService)this.GetService(typeof(IComponentChangeService));

			DesignerTransaction transaction =
				host.CreateTransaction(PersistenceStringRes.sSQLConfigDesignerTransactionName);
			using (transaction)
			{
				componentChangeService.OnComponentChanging(this.Component, null);
				((DefaultORMappingBuilder)this.Component).SetInt32IdDefaults();
				componentChangeService.OnComponentChanged(this.Component, null, null, null);
				transaction.Commit();
			}
		}

		/// <summary>
		/// Same sequence, applying the Int64 id defaults.
		/// </summary>
		internal void SetInt64Key()
		{
			IDesignerHost host = (IDesignerHost)this.GetService(typeof(IDesignerHost));
			IComponentChangeService componentChangeService =
				(IComponentChangeService)this.GetService(typeof(IComponentChangeService));

			DesignerTransaction transaction =
				host.CreateTransaction(PersistenceStringRes.sSQLConfigDesignerTransactionName);
			using (transaction)
			{
				componentChangeService.OnComponentChanging(this.Component, null);
				((DefaultORMappingBuilder)this.Component).SetInt64IdDefaults();
				componentChangeService.OnComponentChanged(this.Component, null, null, null);
				transaction.Commit();
			}
		}

		/// <summary>
		/// Same sequence, applying the Guid id defaults.
		/// </summary>
		internal void SetGuidKey()
		{
			IDesignerHost host = (IDesignerHost)this.GetService(typeof(IDesignerHost));
			IComponentChangeService componentChangeService =
				(IComponentChangeService)this.GetService(typeof(IComponentChangeService));

			DesignerTransaction transaction =
				host.CreateTransaction(PersistenceStringRes.sSQLConfigDesignerTransactionName);
			using (transaction)
			{
				componentChangeService.OnComponentChanging(this.Component, null);
				((DefaultORMappingBuilder)this.Component).SetGuidIdDefaults();
				componentChangeService.OnComponentChanged(this.Component, null, null, null);
				transaction.Commit();
			}
		}

		#region verb handlers

        /// <summary>
        /// The verb handlers adapt the EventHandler signature to the Set methods. Sender and event
        /// arguments are ignored.
        /// </summary>
        private void OnConfigureEcoI(object sender, EventArgs e)
        {
            SetCompatibilityMode(EcoCompatibilityMode.EcoI);
        }

        private void OnConfigureEcoII(object sender, EventArgs e)
        {
            SetCompatibilityMode(EcoCompatibilityMode.EcoII);
        }

        private void OnConfigureEcoIII(object sender, EventArgs e)
        {
            SetCompatibilityMode(EcoCompatibilityMode.EcoIII);
        }

		private void OnConfigureAutoIncKeys(object sender, EventArgs e)
		{
			SetAutoIncKey();
		}

		private void OnConfigureInt32Keys(object sender, EventArgs e)
		{
			SetInt32Key();
		}

		private void OnConfigureInt64Keys(object sender, EventArgs e)
		{
			SetInt64Key();
		}

		private void OnConfigureGuidKeys(object sender, EventArgs e)
		{
			SetGuidKey();
		}

		#endregion

		/// <summary>
		/// A new collection is built on every get, and the array order is the order in which the
		/// verbs are listed. The key verbs appear as auto-increment, Guid, Int32, Int64, which
		/// differs from the order of the Set methods above.
		/// </summary>
		public override DesignerVerbCollection Verbs
		{
			get
			{
				DesignerVerb[] actions = new DesignerVerb[]
				{
                    new DesignerVerb(PersistenceStringRes.sEcoISetup, new EventHandler(OnConfigureEcoI)),
                    new DesignerVerb(PersistenceStringRes.sEcoIISetup, new EventHandler(OnConfigureEcoII)),
                    new DesignerVerb(PersistenceStringRes.sEcoIIISetup, new EventHandler(OnConfigureEcoIII)),
                    new DesignerVerb(PersistenceStringRes.sAutoIncIdSetup, new EventHandler(OnConfigureAutoIncKeys)),
					new DesignerVerb(PersistenceStringRes.sGuidIdSetup, new EventHandler(OnConfigureGuidKeys)),
					new DesignerVerb(PersistenceStringRes.sInt32IdSetup, new EventHandler(OnConfigureInt32Keys)),
					new DesignerVerb(PersistenceStringRes.sInt64IdSetup, new EventHandler(OnConfigureInt64Keys))
				};
				return new DesignerVerbCollection(actions);
			}
		}
	}
}
