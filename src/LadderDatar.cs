/*
 * Static ladder state that all screens share: season and self info, points, honor, timing values
 * and refresh flags.
 */
using UnityEngine;
using GameCore;
using System;
using NetworkFrame;

public class LadderDatar {
    static public TianTiData season_info;
    static public LadderMsgSelfInfoRoot self_info;

    static public int m_point = 0;
    static public int m_honor = 0;
    static public DateTime m_begin;
    static public float m_dtime = -1.0f;

    static public bool m_dirty = true;

    public const int mc_top_refresh_time = 10;
    /// <summary>
    /// Starts one full interval (10 × 1000) below zero.
    /// </summary>
    static public int m_top_refresh_time = -mc_top_refresh_time * 1000;
    static public bool m_need_check = true;
}
