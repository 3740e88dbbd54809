/*
 * Keeps an ordered list of Nesting objects whose names must be unique, and raises OnChange after
 * each insert, remove or clear. Every insert passes through CollectionBase's OnInsert hook. That
 * hook gives an unnamed nesting a generated "NewN" name and rejects a duplicate name with
 * InvalidOperationException before the item is stored. It then sets the nesting's Owner to this
 * collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Eco.Services;
using Eco.Support;


namespace Eco.Handles
{
	/// <summary>COllection of Nestings</summary>
	[Serializable]
	[System.ComponentModel.ListBindable(false)]
	public sealed class NestingCollection : System.Collections.CollectionBase, INestingProvider
	{

        private IStaticContext m_StaticContext;
        public IStaticContext StaticContext
        {
            get { return m_StaticContext; }
        }

        public NestingCollection(IStaticContext staticContext)
        {
            m_StaticContext = staticContext;
        }


        /// <summary>Returns the nesting at the specified position in the colleciton</summary>
        public Nesting this[int index]
        {
            get
            {
                return (Nesting)this.List[index];
            }
        }


        /// <summary>Finds the nesting with the given name, and returns that.</summary>
        /// <param name="name">Name of nesting to find.</param>
        /// <returns>Nesting with the given name, if any. Otherwise null.</returns>
        public INesting this[string name]
        {
            get
            {
                // Compares with ==, which is case-sensitive. So this lookup can miss a name that
                // NameIsUnique, which uses EcoSupport.CaseIndependentEqual, would treat as taken.
                // It returns the first match.
                foreach (Nesting nesting in this.List)
                    if (nesting.Name == name)
                        return nesting;

                return null;
            }
        }


		/// <summary>Adds a nesting to the collection.</summary>
		/// <param name="nesting">Nesting to add to collection.</param>
		public void Add(Nesting nesting)
        {
            this.List.Add(nesting);
        }

        public int IndexOf(object value)
        {
            return this.List.IndexOf(value);
        }


		/// <summary>Adds all nestings in the array to the collection</summary>
		/// <param name="nestings">Array of nestings</param>
		public void AddRange(Nesting[] nestings)
        {
            // Items are added one at a time, so OnChange fires once per item. A duplicate partway
            // through throws and leaves the earlier items in the list.
            foreach (Nesting nesting in nestings)
            {
                this.Add(nesting);
            }
        }

        #region Methods handling name

        internal bool NameIsUnique(string name)
        {
            for (int i = 0; i < this.Count; i++)
                if (EcoSupport.CaseIndependentEqual(name, this[i].Name))
                    return false;
            return true;
        }

        private string GetUniqueName()
        {
            // Counting starts at 1 and stops at the first free name. For example, with "New1" and
            // "New2" taken, the loop tries 1 and 2 and returns "New3".
            int num = 1;
            string newValue;
            do
            {
                // InvariantCulture keeps the digits of the generated name the same on every
                // machine.
                newValue = "New" + num.ToString(CultureInfo.InvariantCulture);
                num++;
            }
            while (!this.NameIsUnique(newValue));
            return newValue;
        }


        #endregion

        #region List onchange handling

        internal void Changed()
        {
            // The null check lets Changed run safely when nothing has subscribed.
            if (this.OnChange != null)
                this.OnChange(this, EventArgs.Empty);
        }


        protected override void OnInsert(int index, object value)
        {
            // OnInsert runs before the item is stored. The nesting is therefore not compared
            // against itself, and a throw here leaves the list unchanged.
            base.OnInsert(index, value);

            Nesting nesting = (Nesting)value;
            if (nesting.Name == null || nesting.Name.Length == 0)  // if no name is supplied, generate one
                nesting.Name = this.GetUniqueName();
            else if (!this.NameIsUnique(nesting.Name))
                throw new InvalidOperationException(HandlesStringRes.sNameNotUnique(nesting.Name));

            // Owner is set only after the name checks have passed.
            nesting.Owner = this;
        }

        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            this.Changed();
        }

        protected override void OnClearComplete()
        {
            base.OnClear();
            this.Changed();
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            this.Changed();
        }

        public event System.EventHandler OnChange;


        #endregion

	}




}
