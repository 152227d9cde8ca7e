/*
 * Callback kinds for notification authorization requests, notification settings and native share
 * completion.
 */
namespace SDKManagerEvents
{
    public enum CBType
    {
        ElsaDex_RequestIosNotificationAuthorization,
        ElsaDex_GetNotificationSettings,
        ElsaDex_NativeShareDone,
    }
}
