/// <summary>
/// A learned talent i with its points p.
/// </summary>
public class TalentTag
{
    public int i;
    public int p;
}
