/*
 * Exposes Eco objects as a LINQ queryable whose work is done by an EcoQueryProvider built from a
 * service provider, an object list or a single object. Query operators give the provider
 * expression trees rooted at this query. Enumeration executes the current tree through the
 * provider, and GetResultingOclExpression asks the provider for the OCL text of that same tree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.Services;
using Eco.Linq;
using Eco.Framework.Impl;

namespace Eco.Linq
{
	public class EcoQuery<T> : IOrderedQueryable<T>, IDisposable
	{
		EcoQueryProvider<T> provider;
		Expression expression;


		public EcoQuery(IEcoServiceProvider sp)
		{
			this.provider = new EcoQueryProvider<T>(sp);
			// The tree starts as a constant holding this query, so operators composed later have
			// it as their root source.
			this.expression = Expression.Constant(this);
		}
		public EcoQuery(IObjectList source)
		{
			this.provider = new EcoQueryProvider<T>(source);
			this.expression = Expression.Constant(this);
		}
		public EcoQuery(IObject source)
		{
			this.provider = new EcoQueryProvider<T>(source);
			this.expression = Expression.Constant(this);
		}

		public bool InPS
		{
			get
			{
				return provider.InPS;
			}
			set
			{
				provider.InPS = value;
			}
		}

		public string GetResultingOclExpression()
		{
			return provider.GetResultingOclExpression(expression);
		}

		public EcoQuery<T> Intersection(EcoQuery<T> queryToIntersect)
		{
			 return new EcoQuery<T>(provider, expression);
		}

		public EcoQuery(EcoQueryProvider<T> provider, Expression expression)
		{
			if (provider == null)
			{
				throw new ArgumentNullException("provider");
			}
			if (expression == null)
			{
				throw new ArgumentNullException("expression");
			}
			// Rejects trees whose result type is not IQueryable<T>, so a tree ending in a scalar
			// such as Count cannot become a query.
			if (!typeof(IQueryable<T>).IsAssignableFrom(expression.Type))
			{
				throw new ArgumentOutOfRangeException("expression");
			}
			this.provider = provider;
			this.expression = expression;
		}

		Expression IQueryable.Expression { get { return this.expression; } }

		Type IQueryable.ElementType { get { return typeof(T); } }

		IQueryProvider IQueryable.Provider { get { return this.provider; } }

		public IEnumerator<T> GetEnumerator()
		{
			// Nothing is cached: each enumeration runs the provider again on the whole tree.
			return ((IEnumerable<T>)this.provider.Execute(this.expression)).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return ((IEnumerable)this.provider.Execute(this.expression)).GetEnumerator();
		}

		void IDisposable.Dispose ()
		{
			this.expression = null;
			this.provider = null;
		}
	}
}
