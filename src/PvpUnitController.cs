/*
 * Shows one PvP opponent entry, filled either from a union arena record or from a robot. Either
 * path sets the flag, the logo sprite, the name labels and the quality and gym sprites. Each path
 * also stores its source object and sets isRobot, so Challenge can pass that same object on to the
 * challenge control.
 */
using UnityEngine;
using NetworkFrame;
using New = GameCore.NewStaticData;
using Card = NetworkFrame.Card;
using UIManager;
using GameCore;

public class PvpUnitController : MonoBehaviour
{
    public UISprite logo;
    public UILabel unionName;
    public FlagControl Flag;

    private UnionPVPArena mArena = null;
    private PVPRobot pvpRobot = null;
    /// <summary>
    /// Selects which stored source Challenge passes on. Each SetInfo overload overwrites it, so the
    /// most recent call wins.
    /// </summary>
    private bool isRobot = true;

    public void SetInfo(UnionPVPArena pvpArena, int q, int gym)
    {
        isRobot = false;
        mArena = pvpArena;
        // The arena's icon is stored as a string and must parse as an integer for the flag. A
        // robot uses its numeric id directly.
        Flag.SetFlag(int.Parse(pvpArena.unIcon));
        logo.spriteName = pvpArena.i.ToString();
        unionName.text = pvpArena.unName;
        teamName.text = pvpArena.n; SetQuality(q, gym);
    }

    public void SetInfo(PVPRobot robot, int q, int gym)
    {
        isRobot = true;
        pvpRobot = robot;
        Flag.SetFlag(robot.i);
        logo.spriteName = robot.i.ToString();
        unionName.text = robot.n;
        teamName.text = string.Empty; SetQuality(q, gym);
    }
    public UILabel teamName;
    public UISprite QualitySprite;
    public UISprite GymSprite;


    /// <summary>
    /// Any q other than 3 or 4 falls back to "_blue". gym is zero-based in the sprite name, so gym
    /// 0 with q 3 gives "gym1_purple".
    /// </summary>
    void SetQuality(int q, int gym)
    {
        string color = "_blue";
        if (q == 2)
        {
            color = "_blue";
        }
        else if (q == 3)
        {
            color = "_purple";
        }
        else if (q == 4)
        {
            color = "_orange";
        }
        GymSprite.spriteName = string.Format("gym{0}{1}", gym + 1, color);
        GymSprite.MakePixelPerfect();
        QualitySprite.spriteName = string.Format("clubcraft_nameBG{0}", color);
        QualitySprite.MakePixelPerfect();
    }

    /// <summary>
    /// 挑战
    /// </summary>
    private void Challenge()
    {
        // The callback runs once the control has been shown, and hands it whichever source the
        // last SetInfo stored.
        UIHandler.Instance.ShowControl("PvpChallengeControl", (control) =>
        {
            if (isRobot)
            {
                control.GetComponent<UnionPvpTeamControl>().SetInfo(pvpRobot);
            }
            else
            {
                control.GetComponent<UnionPvpTeamControl>().SetInfo(mArena);
            }
        });
    }
}
