/*
 * Per-stage display flags for one union PvE map stage, filled by UnionPveMapModel.ConvertFrom.
 */
using UnityEngine;

public class UnionPveStageItemModel
{
    public int StageId;
    public int StageIcon;
    public bool IsDarked;
    public bool IsHighlight;
    public bool IsPointed;
    public bool IsColliderEnabled = true;
}
