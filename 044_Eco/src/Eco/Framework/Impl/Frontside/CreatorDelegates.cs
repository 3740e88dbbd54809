/*
 * Delegate shapes that return a front-end object for a class and constructor, built from a service
 * provider or from existing content.
 */
using Eco.UmlRt;
using Eco.ObjectRepresentation;
using System.Reflection;
using Eco.ObjectImplementation;

namespace Eco.Framework.Impl.Frontside
{
    public delegate object CreateFrontEndObjectDelegate(IClass umlClass, ConstructorInfo constructorInfo, IEcoServiceProvider sp);
    public delegate object RecreateFrontEndObjectDelegate(IClass umlClass, ConstructorInfo constructorInfo, IContent content);
}
