using System.IO;
using Eco.MVC;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.DependencyInjection;
using NorviRen.ASPNETIdentity;
using NorviRen.ASPNETIdentity.core;
using WebApp;

// The host's part: MVC with run-time Razor (the view models' pages come from
// NorviRenMVCCoreFileProvider), memory cache and session (shelved EcoSpaces, view variables),
// the identity over the SysUser objects, and the site's SQLite database.
var builder = WebApplication.CreateBuilder(args);
var env = builder.Environment;
builder.Services.AddControllersWithViews().AddRazorRuntimeCompilation(options =>
  options.FileProviders.Add(new NorviRenMVCCoreFileProvider(env.ContentRootFileProvider, env.WebRootPath)));
builder.Services.AddMemoryCache();
builder.Services.AddSession();
builder.Services.AddIdentity<SysUserAdaptor, SysRoleAdaptor>()
  .AddUserStore<SysUserAdaptorStore>()
  .AddRoleStore<SysRoleAdaptorStore>()
  .AddUserManager<SysUserManager>()
  .AddDefaultTokenProviders();

var app = builder.Build();
MapPathService.InitApplicationWebRootPath(env.WebRootPath ?? env.ContentRootPath);
WebAppPMP.EnsureDatabase(Path.Combine(env.ContentRootPath, app.Configuration["WebApp:Database"]));
EcoController<WebAppEcoSpace>.HangUntilAppStartedNotifyThatWeAreNowStarted();

app.UseStaticFiles();
app.UseRouting();
app.UseSession();
app.UseAuthentication();
app.UseAuthorization();
app.MapControllerRoute("default", "{controller=Home}/{action=Index}/{view?}/{id?}");
app.Run();

public partial class Program { }
