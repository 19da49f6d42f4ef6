/*
 * Shows a summary for the team at index 7 of the bracket. Its logo loads into teamLogo through a
 * callback and its name is set at once. The card icon and count appear only when the summary's i2
 * list has entries.
 */
using UnityEngine;
using System.Collections.Generic;
using NetworkFrame;

public class GoldCupSummaryViewController : MonoBehaviour
{
    public UILabel teamName;
    public UITexture teamLogo;
    public UISprite cardImage;
    public UILabel count;

    public bool Completed
    {
        get
        {
            return teamName && teamLogo && cardImage && count;
        }
    }

    public void Show(MatchDataList data,SummaryData data1)
    {
        if (this.gameObject.activeSelf == false)
        {
            this.gameObject.SetActive(true);
        }
        List<TeamChance> cArray = data.data.m.m;
        // The loop acts only at i == 7 and then breaks, so only cArray[7] is used.
        for (int i = 0; i < 8; i++)
        {
            if (i == 7)
            {
                ResourceLoad.TextureHandler.Instance.LoadLogo(cArray[i].i.ToString(), (t) =>
                {
                    teamLogo.mainTexture = t;
                });

                teamName.text = cArray[i].n;

                if (data1.i2.Count > 0)
                {
                    cardImage.gameObject.SetActive(true);
                    count.gameObject.SetActive(true);
                    // The icon comes from the first i2 entry, while count shows the number of
                    // entries; for example, three entries give X3.
                    ResourceLoad.SpriteHandler.Instance.LoadIcon(data1.i2[0]._id, (atlas, sprite) =>
                    {
                        cardImage.atlas = atlas;
                        cardImage.SetAtlasSprite(sprite);
                        cardImage.MakePixelPerfect();
                    });

                    count.text = "X" + data1.i2.Count.ToString();
                }
                else
                {
                    cardImage.gameObject.SetActive(false);
                    count.gameObject.SetActive(false);
                }
                break;
            }
        }
    }
}
