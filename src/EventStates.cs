using System.Collections.Generic;
using NetworkFrame;

/// <summary>
/// Reply of 11201: the event states.
/// </summary>
public class EventStates : NetMsg
{
}
