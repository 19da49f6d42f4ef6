/*
 * Two list modes with fixed integer values, 0 and 1.
 */
namespace meltania
{
    public enum FriendMemeberListType
    {
        FRIEND = 0,  //!在好友界面，请求显示所有的好友数据
        APPLY = 1,   //!在好友界面，请求显示所有的申请数据
    };
}
