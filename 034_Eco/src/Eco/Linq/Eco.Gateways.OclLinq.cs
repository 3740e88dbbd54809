/*
 * Declares an internal contract for queries that can hand back their OCL source node.
 */
using Eco.Ocl.Impl;

namespace Eco.Linq
{
	internal interface IEcoQuery
	{
		OclNode GetSourceNode();
	}
}
