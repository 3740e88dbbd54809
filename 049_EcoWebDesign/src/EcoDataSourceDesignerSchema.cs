/*
 * Builds a flat design-time schema for an EcoDataSource by wrapping each property of the source's
 * typed list in an EcoDataSourceFieldSchema. It has no child schemas and an empty name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI.Design;
using Eco.Web.UI.WebControls;

namespace Eco.Web.Design {
   public class EcoDataSourceDesignerSchema : IDataSourceViewSchema {
      private readonly EcoDataSource m_DataSource;

      public EcoDataSourceDesignerSchema(EcoDataSource dataSource) {
         m_DataSource = dataSource;
      }

      public IDataSourceViewSchema[] GetChildren() {
         return null;
      }

      public IDataSourceFieldSchema[] GetFields() {
         List<EcoDataSourceFieldSchema> schemas = new List<EcoDataSourceFieldSchema>();
         // Fields are read anew on every call, so the result follows column changes made after the
         // schema object was created.
         ITypedList typedList = m_DataSource.TypedList;
         foreach (PropertyDescriptor propertyDescriptor in typedList.GetItemProperties(null))
            schemas.Add(new EcoDataSourceFieldSchema(propertyDescriptor));
         IDataSourceFieldSchema[] result = schemas.ToArray();
         return result;
      }

      public string Name {
         get { return String.Empty; }
      }
   }
}
