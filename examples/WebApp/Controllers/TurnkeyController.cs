using Microsoft.AspNetCore.SignalR;
using StreamingAppGenericAPIAndControllers;

namespace WebApp.Controllers
{
  /// <summary>The Turnkey server (api/*, Turnkey/ViewMetaBlazorClient, Turnkey/GlobalActionsMeta2) over the site's EcoSpace.</summary>
  public class TurnkeyController : TurnkeyControllerBase<WebAppEcoSpace>
  {
    public TurnkeyController(IHubContext<ClientPushHub> hub) : base(hub) { }
  }
}
