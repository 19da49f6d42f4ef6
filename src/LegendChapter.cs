using System.Collections.Generic;

/// <summary>
/// Reply of 10500: the legend progress. czj the furthest chapter reached, r_id the furthest
/// retired chapter, ns the stars won, t the chapters whose reward was claimed.
/// </summary>
public class LegendChapter
{
    public int czj;
    public int r_id;
    public int ns;
    public List<int> t;
}
