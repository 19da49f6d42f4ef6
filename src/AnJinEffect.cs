/*
 * Plays a timed sequence of scale tweens, shakes and UI effects on its own GameObject, then calls
 * back. Play builds a list of SimpleEffectC steps, each with a start time, and starts a clock by
 * setting m_time to 0. Update advances the clock, runs each step's fun once when its start time is
 * reached, and calls any step's update every frame. When the clock passes m_end_time it stops and
 * invokes the callback. With a card, the run lasts 6 seconds and reveals the card at 2.7 seconds;
 * without one it ends at 4.3 seconds.
 */
using UnityEngine;
using NetworkFrame;
using GameCore;
using System.Collections.Generic;

/// <summary>
/// UI特效类
/// </summary>
public class AnJinEffect : MonoBehaviour
{
    //特效对象
    public List<UIFx> UIFxList;
    public CardShower cardShower;
    public delegate void PlayCallBack();

    private PlayCallBack _callback;

    private List<SimpleEffectC> m_effect_list = new List<SimpleEffectC>();
    /// <summary>
    /// A negative m_time means idle: Update does nothing until Play sets it to 0.
    /// </summary>
    private float m_time = -1f;
    private float m_end_time = 6f;

    /// <summary>
    /// 播放抽卡的特效
    /// 播放卡牌特效-〉 播放时间线 -》 开始晃动-》 播放爆炸特效-》 显示卡牌-〉 播放爆炸特效-〉 光之特效  回调
    /// </summary>
    /// <param name="newCard"> 获得的卡牌数据 </param>
    /// <param name="callBack"> 播放完之后的回调 </param>
    public void Play(NetworkFrame.Card newCard, PlayCallBack callBack)
    {
        // finish invokes this callback directly, so Play is expected to receive one.
        _callback = callBack;

        SimpleEffectC se1 = new SimpleEffectC();
        se1.fun = delegate() 
        {
            // The object swells to 1.4 in 0.2 s, then eases back to 1.2 at 0.5 s (se2) before the
            // first effect fires.
            iTween.ScaleTo(gameObject, new Vector3(1.4f, 1.4f, 1.4f), 0.2f);
        };
        se1.begin_time = 0.3f;
        m_effect_list.Add(se1);

        SimpleEffectC se2 = new SimpleEffectC();
        se2.fun = delegate()
        {
            iTween.ScaleTo(gameObject, new Vector3(1.2f, 1.2f, 1.2f), 0.1f);
        };
        se2.begin_time = 0.5f;
        m_effect_list.Add(se2);

        SimpleEffectC se3 = new SimpleEffectC();
        se3.fun = delegate()
        {
            UIFxList[1].play(1, -1);
        };
        se3.begin_time = 0.9f;
        m_effect_list.Add(se3);

        SimpleEffectC se4 = new SimpleEffectC();
        se4.fun = delegate()
        {
            iTween.ShakePosition(gameObject, new Vector3(0.04f, 0.04f, 0.04f), 1f);
        };
        se4.begin_time = 2f;
        m_effect_list.Add(se4);

        SimpleEffectC se5 = new SimpleEffectC();
        se5.fun = delegate()
        {
            UIFxList[0].play(1, -1);
        };
        se5.begin_time = 2.5f;
        m_effect_list.Add(se5);

        // A card adds the reveal, two further effects and a 6-second end. Without a card, the
        // sequence returns to normal scale at 4 s and ends at 4.3 s.
        if (newCard != null)
        {
            SimpleEffectC se6 = new SimpleEffectC();
            se6.fun = delegate()
            {
                // The card details are set at 2.7 s, just after the explosion effect started at
                // 2.5 s.
                cardShower.set_info(newCard);
            };
            se6.begin_time = 2.7f;
            m_effect_list.Add(se6);

            SimpleEffectC se7 = new SimpleEffectC();
            se7.fun = delegate()
            {
                UIFxList[1].play(1, -1);
            };
            se7.begin_time = 4f;
            m_effect_list.Add(se7);

            SimpleEffectC se8 = new SimpleEffectC();
            se8.fun = delegate()
            {
                UIFxList[2].play(1, -1);
            };
            se8.begin_time = 4.3f;
            m_effect_list.Add(se8);

            SimpleEffectC se9 = new SimpleEffectC();
            se9.fun = delegate()
            {
                iTween.ScaleTo(gameObject, new Vector3(1f, 1f, 1f), 0.05f);
            };
            se9.begin_time = 5.5f;
            m_effect_list.Add(se9);
            m_end_time = 6f;
        }
        else
        {
            SimpleEffectC se10 = new SimpleEffectC();
            se10.fun = delegate()
            {
                iTween.ScaleTo(gameObject, new Vector3(1f, 1f, 1f), 0.05f);
            };
            se10.begin_time = 4f;
            m_effect_list.Add(se10);
            m_end_time = 4.3f;
        }
        // The clock starts only after every step has been added, so Update never sees a partially
        // built list.
        m_time = 0;
    }

    void Update()
    {
        if (m_time >= 0)
        {
            m_time += Time.deltaTime;
            for (int i = 0; i < m_effect_list.Count; i++)
            {
                // fun is cleared after it runs so each step fires once. After a long frame,
                // several steps can fire in list order; for example, if the clock jumps from 0.25
                // to 0.6, both the 0.3 and 0.5 steps run in that frame.
                if (m_effect_list[i].fun != null && m_time >= m_effect_list[i].begin_time)
                {
                    m_effect_list[i].fun.Invoke();
                    m_effect_list[i].fun = null;
                }
                if (m_effect_list[i].update != null)
                {
                    m_effect_list[i].update.Invoke();
                }
            }
            if (m_time >= m_end_time)
            {
                // The clock is reset before the callback so the callback cannot fire again on
                // later frames.
                m_time = -1;
                this.finish();
            }
        }
    }

    void finish()
    {
        _callback();
    }
}
