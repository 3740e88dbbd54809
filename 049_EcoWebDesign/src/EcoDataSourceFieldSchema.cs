/*
 * Describes one data source field to the ASP.NET designer by wrapping a PropertyDescriptor. Name,
 * type and the read-only flag come from the descriptor, and the rest are fixed values.
 */
using System;
using System.ComponentModel;
using System.Web.UI.Design;

namespace Eco.Web.Design {
   public class EcoDataSourceFieldSchema : IDataSourceFieldSchema {
      private readonly PropertyDescriptor m_PropertyDescriptor;
      public EcoDataSourceFieldSchema(PropertyDescriptor propertyDescriptor) {
         m_PropertyDescriptor = propertyDescriptor;
      }

      public string Name {
         get { return m_PropertyDescriptor.Name; }
      }

      public Type DataType {
         get { return m_PropertyDescriptor.PropertyType; }
      }

      public bool Identity {
         get { return false; }
      }

      public bool IsReadOnly {
         get { return m_PropertyDescriptor.IsReadOnly; }
      }

      public bool IsUnique {
         get { return false; }
      }

      /// <summary>
      /// Every field reports this same fixed length, whatever its type, just as nullability,
      /// uniqueness and identity are fixed.
      /// </summary>
      public int Length {
         get { return 255; }
      }

      public bool Nullable {
         get { return true; }
      }

      public int Precision {
         get { return -1; }
      }

      public bool PrimaryKey {
         // Only a property named exactly ExternalId counts as the primary key; the comparison is
         // case-sensitive.
         get { return m_PropertyDescriptor.Name == "ExternalId"; }
      }

      public int Scale {
         get { return -1; }
      }
   }
}
