// The game's server reply base class. Each reply declares its own fields (data, msg, ...) with the
// type it needs, so the base holds none.
namespace NetworkFrame
{
    public class NetMsg
    {
    }
}
