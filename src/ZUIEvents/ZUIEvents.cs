/*
 * Event types for dialog activity on the game event system: ClearDialog carries no data, and four
 * push and pop events each carry a dialog name.
 */
namespace ZUIEvents
{
    /// <summary>
    /// Listeners can respond only to the type, since the event has no fields.
    /// </summary>
    public class ClearDialog : ZGameEventBase<ClearDialog>
    {

    }

    public class DialogPop : ZGameEventBase<DialogPop>
    {
        public string dialogName;
        public static DialogPop Create(string dialogName)
        {
            // The base Create supplies the instance and this factory only fills in dialogName; the
            // push events and DialogPopFinish follow the same pattern.
            DialogPop result = ZGameEventBase<DialogPop>.Create();
            // The name is stored as given, with no check for null or empty.
            result.dialogName = dialogName;
            return result;
        }

    }

    public class DialogPopFinish : ZGameEventBase<DialogPopFinish>
    {
        public string dialogName;
        public static DialogPopFinish Create(string dialogName)
        {
            DialogPopFinish result = ZGameEventBase<DialogPopFinish>.Create();
            result.dialogName = dialogName;
            return result;
        }
    }

    public class DialogPush : ZGameEventBase<DialogPush>
    {
        public string dialogName;
        public static DialogPush Create(string dialogName)
        {
            DialogPush result = ZGameEventBase<DialogPush>.Create();
            result.dialogName = dialogName;
            return result;
        }
    }

    public class DialogPushFinish : ZGameEventBase<DialogPushFinish>
    {
        public string dialogName;
        public static DialogPushFinish Create(string dialogName)
        {
            DialogPushFinish result = ZGameEventBase<DialogPushFinish>.Create();
            result.dialogName = dialogName;
            return result;
        }
    }

   
}
