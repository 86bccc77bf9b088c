using System;

namespace DorvaRio
{
    /// <summary>
    /// What the handler classes call back on the bridge: session validation.
    /// </summary>
    public interface IBridgeClass
    {
        uint ValidateSession(uint sessionId, out NIVNAProduct product);

        uint ValidateSession(uint sessionId, short portNumber, out NIVNAProduct product);
    }
}
