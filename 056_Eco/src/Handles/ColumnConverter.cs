/*
 * Supplies AbstractColumnConverter with the concrete type each converter works on (Column,
 * OclColumn or EventDerivedColumn), matching the TypeConverter attribute on each column class.
 */
using System;

namespace Eco.Handles
{
	[Obsolete("For backwards compatibility only")]
	public sealed class ColumnConverter : AbstractColumnConverter
	{
		protected override Type GetTargetType()
		{
			return typeof(Column);
		}
	}
	public sealed class OclColumnConverter : AbstractColumnConverter
	{
		protected override Type GetTargetType()
		{
			return typeof(OclColumn);
		}
	}
	public sealed class EventDerivedColumnConverter : AbstractColumnConverter
	{
		protected override Type GetTargetType()
		{
			return typeof(EventDerivedColumn);
		}
	}
}
