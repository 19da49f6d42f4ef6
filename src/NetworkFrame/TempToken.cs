using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// Reply of 10900 (platform temporary token).
    /// </summary>
    public class TempToken : NetMsg
    {
        public TempTokenInfo msg;
    }

    public class TempTokenInfo
    {
        public string tempTokenId;
    }
}
