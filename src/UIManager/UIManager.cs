/*
 * Declares callback signatures that hand over a page or control GameObject, signal a back button,
 * or pass a dialog string, plus numbered style choices for pages, controls, dialogs and skill
 * views.
 */
using UnityEngine;

namespace UIManager
{
    public delegate void PageCallback(GameObject page);
    public delegate void ControlCallback(GameObject control);
    public delegate void BackBtnCallback();
    public delegate void DialogCallback(string msg);

    public enum PageStyle
    {
        /// <summary>
        ///  自定义 
        /// </summary>
        PS_DEFAULT = 0,
        /// <summary>
        /// 卖卡返回界面
        /// </summary>
        PS_SELL,
        /// <summary>
        /// 转换界面
        /// </summary>
        PS_SWITCH,
        /// <summary>
        /// 扫描界面
        /// </summary>
        PS_SCAN,

        /// <summary>
        /// PS_SELECT is 4, after PS_SCAN at 3.
        /// </summary>
        PS_SELECT
    }

    public enum ControlStyle
    {
        CS_DEFAULT = 0,
        CS_SELL,
        CS_SWITCH,
        CS_SCAN,
        /// <summary>
        /// Three members on one line still count on: CS_DIS is 4, CS_READ 5 and CS_SKILL 6.
        /// </summary>
        CS_DIS, CS_READ, CS_SKILL,
    }

    public enum DialogStyle
    {
        /// <summary>
        /// As 0, this is the default DialogStyle. Later members count up to DS_RecordCancel at 12.
        /// </summary>
        DS_ConfirmOnly = 0,
        DS_ConfirmCancel,
        DS_RechargeCancel,
        DS_RechargeQiuPiaoCancel,

        DS_BuyCancel,
        DS_BuyCoinCancel,
        DS_BuyGemStoneCancel,
        DS_BuyEnAndSpCancel,
        DS_BuySpecialNoteCancel,
        DS_BuyNormalNoteCancel,

        DS_SecondPassword,
        DS_UnlockRetiredChapter,
        DS_RecordCancel
    }

    /// <summary>
    /// These share the PS_ prefix with PageStyle but form a separate type, so SkillStyle.PS_Skill1
    /// and PageStyle.PS_DEFAULT, both 0, do not convert to each other without a cast.
    /// </summary>
    public enum SkillStyle
    {
        PS_Skill1,
        PS_Skill2,
        PS_Skill3,
        PS_TalentAll,
        PS_Default
    }
}
