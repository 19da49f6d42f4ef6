/*
 * Declares small enums for whether a UI element is a page or control, two- or three-dimensional,
 * and a layout start point.
 */
namespace UIManager
{
    /// <summary>
    /// 页面类型
    /// </summary>
    public enum UIType
    { 
        UI_PAGE = 0,
        UI_CONRTOL
    }

    public enum PageType
    {
        Two_Dim = 0,
        Three_Dim
    }

    /// <summary>
    /// 开始排列的点，相对父节点
    /// </summary>
    public enum START_POINT
    {
        ZERO,
        LEFT,
        RIGHT,
        TOP,
        BOTTOM
    }
}
