using System;
using System.Net.Http;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.Extensions.DependencyInjection;
using NorviRen.Components.WebAssembly;
using NorviRen.SharedInterfaces.WebAssembly;
using NorviRen.Turnkey.ClientCSharp;

// The Turnkey client in the browser: 063's app object talks to the server that serves this app
// (examples/WebApp: api/*, Turnkey/*, ClientPushHub at the site's root), 058's Routes shows it.
var builder = WebAssemblyHostBuilder.CreateDefault(args);
string serverUrl = new Uri(builder.HostEnvironment.BaseAddress).GetLeftPart(UriPartial.Authority) + "/";
var http = new HttpClient { BaseAddress = new Uri(serverUrl) };
TurnkeyClientApp app = TheClientSingleton.GetClientSingleton();
app.InitWith(serverUrl, http);
builder.Services.AddSingleton(http);
builder.Services.AddSingleton<INorviRenBlazorApp>(app);
builder.RootComponents.Add<Routes>("#app");
await builder.Build().RunAsync();
