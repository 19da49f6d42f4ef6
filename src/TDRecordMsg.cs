/// <summary>
/// TalkingData event names and parameter keys.
/// </summary>
public static class TDRecordMsg
{
    public const string ITEM_ID = "item_id";
    public const string ITEM_NAME = "item_name";
    public const string MSG_GETITEM_RETURNTYPE_FROM_PVP = "GetItemReturnTypeFromPvp";
}
