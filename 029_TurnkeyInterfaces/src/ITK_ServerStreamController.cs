/*
 * Declares one Get that takes VMId, an integer cursor and ClientId and returns a sequence of
 * ServerUpdateCommand objects.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;


namespace TurnkeyInterfaces
{
    public interface ITK_ServerStreamController
    {
        IEnumerable<ServerUpdateCommand>
      Get(string VMId, int cursor, string ClientId);
    }
}
