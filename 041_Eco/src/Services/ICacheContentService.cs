using Eco.DataRepresentation;
using Eco.Framework;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Eco.Cache;

namespace Eco.Services
{
    /// <summary>
	/// The <see cref="ICacheContentService"/> service help the programmer populate the cache
	/// with a knwon content. It provides an overloaded set of methods for providing
	/// 1)instances, 2)attribute values, 3)link values, multivalued attribute values
	/// </summary>
	/// <example lang="CS">
	/// The following codesnippet sets the Name-attribute value for an object
	/// to "Foo" without claiming any locks, or interaction with an object space.
	/// <code>
	/// CacheContentService.SetAttribute(new AttributeContent(new ObjectId(1,1),0,0,"Foo"));
	/// </code>
	/// </example>
	[ComVisible(false)]
	[Guid("4578FF3C-0BA2-4172-A9CA-D5564C4C29B2")]
	public interface ICacheContentService
	{
        /// <summary>
        /// Looks up an object by key; the overloads differ only in how the class is named.
        /// </summary>
        IObjectInstance GetObject(object key, IClass c);
        IObjectInstance GetObject(object key, Type t);
        T GetObject<T>(object key) where T : class;
        IObjectInstance GetObject(object key, string className);
	    object GetKey(IObject obj);
		void SetAttribute(IObject obj, string attributeName, object value);
        void SetAttribute(IObject obj, IAttribute attribute, object value);
		/// <summary>
		/// The loopbackIndex overloads address a member by index instead of by name or model
		/// element.
		/// </summary>
		void SetAttribute(IObject obj,int loopbackIndex,object value);

		/// <summary>
		/// orderNo positions the object at the other end of an ordered single link.
		/// </summary>
		void SetSinglelink(IObject obj, string assocEndName, IObject value, int orderNo);
		void SetSinglelink(IObject obj, IAssociationEnd assocEnd, IObject value, int orderNo);
        void SetSinglelink(IObject obj, int loopbackIndex, IObject value, int orderNo);

		void SetMultilink(IObject obj, string assocEndName, IEnumerable value);
		void SetMultilink(IObject obj, IAssociationEnd assocEnd, IEnumerable value);
		void SetMultilink(IObject obj, int loopbackIndex, IEnumerable value);

		/// <summary>
		/// Indirect links go through link objects, so the values are link-object pairs and not
		/// plain ends.
		/// </summary>
		void SetIndirectMultilink(IObject obj, string assocEndName, IEnumerable value);
		void SetIndirectMultilink(IObject obj, IAssociationEnd assocEnd, IEnumerable value);
		void SetIndirectMultilink(IObject obj, int loopbackIndex, IEnumerable value);
		
		void SetIndirectSinglelink(IObject obj, string assocEndName, IObjectPair value);
		void SetIndirectSinglelink(IObject obj, IAssociationEnd assocEnd, IObjectPair value);
		void SetIndirectSinglelink(IObject obj, int loopbackIndex, IObjectPair value);
        /// <summary>
        /// Marks the multilink as current, so it is treated as already loaded.
        /// </summary>
        void SetMultilinkCurrent(IObject obj, string assocEndName);
        void SetMultilinkCurrent(IObject obj, IAssociationEnd assocEnd);
        void SetMultilinkCurrent(IObject obj, int loopbackIndex);
        /// <summary>
        /// Marks the class extent as current, so it is treated as already loaded.
        /// </summary>
        void SetExtentCurrent(IClass c);
        void SetExtentCurrent(Type t);
        void SetExtentCurrent(string className);
        /// <summary>
        /// Applies a whole datablock of fetched content to the cache in one call.
        /// </summary>
        void ApplyDatablock(Datablock datablock);
	    ICache Cache { get; }

        IObjectRepresentationProvider GetObjectRepresentationProvider();
        /// <summary>
        /// Raises a change notification for a member that was set directly in the cache.
        /// </summary>
        void SendStructuralFeatureChanged(IObject io, IStructuralFeature sf);
	}
}
