/// <summary>
/// A broadcast line made on the client from the player's name and text (BroadCastController
/// names it without the NetworkFrame namespace).
/// </summary>
public class StreamData<T1, T2>
{
    public T1 n;
    public T2 m;

    public StreamData(T1 n, T2 m)
    {
        this.n = n;
        this.m = m;
    }
}
