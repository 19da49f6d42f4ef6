/*
 * Plays a two-speaker dialogue sequence. SetInfo filters the entries and keeps the caller's list.
 * Each OnNext call shows the first entry and removes it, alternating between the left and right
 * panels. When the list runs out, or when null is passed, the StoryControl control is hidden and
 * the callback receives an empty string. Update bobs the Next marker independently of the
 * dialogue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StoryController : MonoBehaviour {

    private UIManager.DialogCallback mCallback;

    public UITexture LeftPlayer;
    public UITexture RightPlayer;
    public UILabel LeftLable;
    public UILabel RightLable;
    public UILabel LeftName;
    public UILabel RightName;
    public TweenPosition LeftTween;
    public TweenPosition RightTween;
    public Transform Next;

    public GameObject Left;
    public GameObject Right;
    private int count = 0;

    /// <summary>
    /// Phase of the Next marker's bob; x and z below hold its resting position, captured in
    /// OnEnable.
    /// </summary>
    private float t = 0;
    private float x;
    private float z;

    private List<NetworkFrame.Story> StoryItems = new List<NetworkFrame.Story>();
    
    public void SetInfo(List<NetworkFrame.Story> items, UIManager.DialogCallback callback) {
        
        if (items == null) {
            if (callback != null) {
                callback(string.Empty);
            }

            UIManager.UIHandler.Instance.HideControl("StoryControl");
        } else {
            // Walks backwards so removing an entry does not shift indices still to be visited; the
            // caller's list is edited in place.
            for (var i = items.Count - 1; i >= 0; i--) {
                if (items[i].i == 0) {
                    items.Remove(items[i]);
                }
            }
            
            mCallback = callback;

            // Resetting count makes the first entry of every sequence appear on the left.
            count = 0;

            StoryItems = items;

            // If filtering removed every entry, this call hides the control and fires the callback
            // at once.
            OnNext();
        }

    }

    void OnEnable()
    {
        x = Next.localPosition.x;
        z = Next.localPosition.z;
    }

    void Update() {
        t += 6f * Time.deltaTime;
        
        // Only y moves: t grows by 6 per second, so y swings between -5 and 5 about once every
        // 1.05 seconds.
        Next.localPosition = new Vector3(x, (float)(5 * Math.Sin(t)), z);
    }

    void OnNext() {
        if (StoryItems.Count > 0) {
            if (SoundMgr.get_single() != null) {
                SoundMgr.get_single().play_se(SeType.UI_FADE, 0f);
            }
            var item = StoryItems[0];

            // count is incremented before the test, so entries 1, 3, 5 go left and entries 2, 4, 6
            // go right.
            if ((++count) % 2 == 1) {
                
                ResourceLoad.TextureHandler.Instance.LoadPortrait(GameCore.MyExtensions.GetElement<int, NetworkFrame.CommonCardData>(GameCore.NewStaticData.Instance.PlayerDataList, item.i)._id.ToString(), delegate(Texture2D texture) {
                    LeftPlayer.mainTexture = texture;
                });             
                
                LeftName.text = GameCore.MyExtensions.GetElement<int, NetworkFrame.CommonCardData>(GameCore.NewStaticData.Instance.PlayerDataList, item.i).n;
                LeftLable.text = item.m;
                Left.SetActive(true);
                LeftTween.Play(true);
                // The other side's tween is reset and its panel hidden, so only one speaker shows
                // at a time.
                RightTween.ResetOriginal();
                Right.SetActive(false);
            } else {

                ResourceLoad.TextureHandler.Instance.LoadPortrait(GameCore.MyExtensions.GetElement<int, NetworkFrame.CommonCardData>(GameCore.NewStaticData.Instance.PlayerDataList, item.i)._id.ToString(), delegate(Texture2D texture) {
                    RightPlayer.mainTexture = texture;
                });

                RightLable.text = item.m;
                RightName.text = GameCore.MyExtensions.GetElement<int, NetworkFrame.CommonCardData>(GameCore.NewStaticData.Instance.PlayerDataList, item.i).n;
                Right.SetActive(true);
                RightTween.Play(true);
                LeftTween.ResetOriginal();
                Left.SetActive(false);
            }

            // Consuming from the front means the next OnNext call shows the following entry.
            StoryItems.RemoveAt(0);
        } else {
            UIManager.UIHandler.Instance.HideControl("StoryControl");
            if (mCallback != null) {
                mCallback(string.Empty);
            }
        }
    }
}
