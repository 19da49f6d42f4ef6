// Stand-in for the TalkingData analytics SDK's account object (TalkingDataMgr only holds one).
public class TDGAAccount
{
}
