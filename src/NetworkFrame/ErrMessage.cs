// The game's request error: the server's error code and text, or a negative code for a transport failure.
namespace NetworkFrame
{
    /// <summary>
    /// code &gt; 0 comes from the server (201 is a soft business error; 204, 205, 212 are read by
    /// some pages). code &lt; 0 is made by the client: -1 no answer (connection, timeout), -2 an
    /// answer that could not be read, -3 no reply class, -(HTTP status) for an HTTP error page.
    /// </summary>
    public class ErrMessage
    {
        public const int CODE_NO_ANSWER = -1;
        public const int CODE_BAD_REPLY = -2;
        public const int CODE_NO_CLASS = -3;

        public int code;
        public string msg;

        public ErrMessage()
        {
            msg = string.Empty;
        }

        public ErrMessage(int code, string msg)
        {
            this.code = code;
            this.msg = msg == null ? string.Empty : msg;
        }

        public override string ToString()
        {
            return msg;
        }
    }
}
