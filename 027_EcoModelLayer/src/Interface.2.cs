using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using System.Runtime.CompilerServices;

namespace Eco.ModelLayer
{
}
