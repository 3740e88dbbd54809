using System.IO;
using Eco.MVC;
using Eco.ViewModel.Runtime;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Rewrite;
using Microsoft.Extensions.DependencyInjection;
using NorviRen.ASPNETIdentity;
using NorviRen.ASPNETIdentity.core;
using WebApp;

// The host's part: MVC with run-time Razor (the view models' pages come from
// NorviRenMVCCoreFileProvider), memory cache and session (shelved EcoSpaces, view variables),
// the identity over the SysUser objects, and the site's SQLite database.
var builder = WebApplication.CreateBuilder(args);
var env = builder.Environment;
builder.WebHost.UseStaticWebAssets(); // the Turnkey client's files, from the build output in every environment
// MVC's validation does not walk into a posted view model's object graph (VMClassBinder makes it)
builder.Services.AddControllersWithViews(options =>
  options.ModelMetadataDetailsProviders.Add(new SuppressChildValidationMetadataProvider(typeof(VMClass)))).AddRazorRuntimeCompilation(options =>
  options.FileProviders.Add(new NorviRenMVCCoreFileProvider(env.ContentRootFileProvider, env.WebRootPath)));
builder.Services.AddMemoryCache();
builder.Services.AddSession();
builder.Services.AddSignalR(); // the Turnkey client's ClientPushHub
builder.Services.AddRazorComponents().AddInteractiveServerComponents(); // server-side Blazor: Components/BlaApp.razor
builder.Services.AddIdentity<SysUserAdaptor, SysRoleAdaptor>()
  .AddUserStore<SysUserAdaptorStore>()
  .AddRoleStore<SysRoleAdaptorStore>()
  .AddUserManager<SysUserManager>()
  .AddDefaultTokenProviders();

var app = builder.Build();
MapPathService.InitApplicationWebRootPath(env.WebRootPath ?? env.ContentRootPath);
WebAppPMP.EnsureDatabase(Path.Combine(env.ContentRootPath, app.Configuration["WebApp:Database"]));
// the view models (.spans) are read once, so that a posted form binds before any page was shown
var startSpace = new WebAppEcoSpace();
startSpace.Active = true;
ViewModelDefinitionsInApplication.Init(startSpace);
startSpace.Active = false;
EcoController<WebAppEcoSpace>.HangUntilAppStartedNotifyThatWeAreNowStarted();

// the Turnkey client (examples/TurnkeyClient) under /turnkey/; its libraries' files are at /_content
app.UseRewriter(new RewriteOptions().AddRewrite("^turnkey/_content/(.*)", "_content/$1", true));
app.UseBlazorFrameworkFiles("/turnkey");
app.UseStaticFiles();
app.UseRouting();
app.UseSession();
app.UseAuthentication();
app.UseAuthorization();
app.MapHub<StreamingAppGenericAPIAndControllers.ClientPushHub>("/ClientPushHub");
app.UseAntiforgery();
app.MapRazorComponents<WebApp.Components.App>().AddInteractiveServerRenderMode();
app.MapFallbackToFile("turnkey/{*path:nonfile}", "turnkey/index.html");
app.MapControllerRoute("act", "{controller}/{action:regex(^(WAct|ModalOk)$)}/{id}"); // the side menu's and a modal's urls
app.MapControllerRoute("default", "{controller=Home}/{action=Index}/{view?}/{id?}");
app.Run();

public partial class Program { }
