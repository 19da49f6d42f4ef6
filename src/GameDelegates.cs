/*
 * Declares the shared callback delegates and three small interfaces: a completion flag, a page
 * with enter and leave hooks, and a per-tick timer update.
 */
using System.Collections.Generic;
using NetworkFrame;

public delegate bool ActionFilter();

public delegate void CommonDelegate(object args);

public delegate void FusionCardSelectCb(List<Card> cards);

public delegate void GuideMsgFinishDel();

public delegate void GuideTabFinishDel();

public delegate void NewsInfoCallback();

internal delegate void SimpleEffectCDel();

public delegate void guide_check_finish();

public interface ICompleted
{
    bool Completed { get; }
}

public interface IPage
{
    void leave();
    void enter();
}

public interface TimerBehaviour
{
    void TimerUpdate();
}
