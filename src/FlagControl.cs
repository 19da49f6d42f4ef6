/*
 * Picks the widget that shows a flag id: 0 hides both widgets. Ids from 13000 to 13098 show the
 * robot flag. Every other id goes to the union flag, which decodes it digit by digit.
 */
using UnityEngine;
using GameCore;

public class FlagControl : MonoBehaviour
{
    public UnionFlag unionFlag;
    public RobotFlag robotFlag;
	
    public void SetFlag(int id)
    {
        if(id == 0)
        {
            unionFlag.gameObject.SetActive(false);
            robotFlag.gameObject.SetActive(false);
        }
        else if (id >= 13000 && id < 13099)
        {
            unionFlag.gameObject.SetActive(false);
            robotFlag.gameObject.SetActive(true);
            robotFlag.SetFlagID(id);
        }
        else
        {
            unionFlag.gameObject.SetActive(true);
            robotFlag.gameObject.SetActive(false);
            unionFlag.SetFlagID(id);
        }
    }
}
