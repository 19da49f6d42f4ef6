/// <summary>
/// The player's state of a draft offer i: pulls a (today's free pulls used) and the time t
/// (server seconds) when the next free pull is ready.
/// </summary>
public class Niudan
{
    public int i;
    public int a;
    public int t;
}
