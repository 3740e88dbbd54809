/*
 * HTTP handler that writes a byte-array attribute of a model object as a JPEG response. The id
 * query value must be three hyphen-separated parts: the EcoSpace type name, the external object id
 * and the attribute name.
 */
using System;
using System.Web;
using Eco.Services;
using Eco.Web.UI.WebControls;

namespace Eco.Web
{
	public class GetImage : IHttpHandler
	{
		public bool IsReusable
		{
			get { return true; }
		}

		public void ProcessRequest(HttpContext context)
		{
			string parameters;
			if (context.Request.QueryString["id"] != null)
				parameters = context.Request.QueryString["id"];
			else
				throw new ArgumentException("No parameter specified");
			var p = parameters.Split('-');
			// Any other part count, an unknown object, or a value that is not a byte array gives
			// an empty response.
			if (p.Length == 3)
			{
				var ecoSpaceName = p[0];
				var id = p[1];
				var attrName = p[2];
				context.Response.ContentType = "image/jpeg";
				var manager = new EcoSpaceManager();
				manager.EcoSpaceTypeName = ecoSpaceName;
				var es = manager.EcoSpace;
				var externalIdService = EcoServiceHelper.GetExternalIdService(es);
				var o = externalIdService.ObjectForId(id);
				if (o != null)
				{
					var p1 = o.Properties[attrName];
					if (p1 != null && p1.AsObject is byte[])
					{
						var b = (byte[]) p1.AsObject;
						context.Response.OutputStream.Write(b, 0, b.Length);
					}
				}
			}
		}
	}
}
