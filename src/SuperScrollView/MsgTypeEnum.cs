/*
 * Message kinds Str and Picture; Count follows them and takes the value 2.
 */
namespace SuperScrollView
{
    public enum MsgTypeEnum
    {
        Str,
        Picture,
        Count
    }
}
