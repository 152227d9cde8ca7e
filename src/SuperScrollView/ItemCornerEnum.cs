/*
 * Names an item's four corners in clockwise order, starting at LeftBottom.
 */
namespace SuperScrollView
{
    public enum ItemCornerEnum
    {
        LeftBottom,
        LeftTop,
        RightTop,
        RightBottom
    }
}
