/*
 * Callback signature for a parameterless function that returns a DateTime.
 */
using System;

namespace Eco.Internal.DefaultImpl
{
	public delegate DateTime GetDateTimeDelegate();
}
