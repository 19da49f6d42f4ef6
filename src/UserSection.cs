using System.Collections.Generic;
using NetworkFrame;

/// <summary>
/// The player's state of a legend stage: the stage id g (a Section's _id), stars s and today's
/// tries m.
/// </summary>
public class UserSection
{
    public int g;
    public int s;
    public UserSectionTries m;
}

/// <summary>
/// Tries m (and resets c) made on day t.
/// </summary>
public class UserSectionTries
{
    public int m;
    public int c;
    public int t;
}
