using System;
using System.Web;
using System.Web.Http;

namespace WebFormsDemo
{
  /// <summary>Global.asax: the Web API 2 route of the persistence controller.</summary>
  public class Global : HttpApplication
  {
    protected void Application_Start(object sender, EventArgs e)
    {
      GlobalConfiguration.Configure(config => config.Routes.MapHttpRoute("persistence", "api/{controller}/{action}"));
    }
  }
}
