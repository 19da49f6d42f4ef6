using System.Collections.Generic;
using NetworkFrame;

/// <summary>
/// Reply of 11000: the talent settings.
/// </summary>
public class TalentSettings : NetMsg
{
    public TalentSettingsData data;
}

public class TalentSettingsData
{
    public Settings settings;
}
