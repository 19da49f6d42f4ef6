/*
 * Declares a callback that receives a ClientEventType value.
 */
namespace meltania
{
    public delegate void ClientEventDel(ClientEventType _type);
}
