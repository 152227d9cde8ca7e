/*
 * Event carrying an item type, a notify flag and an ILabelUpdateAnim for syncing a resource label;
 * one Create overload builds a new animation object, the other takes an existing one.
 */
namespace GameEvents {
    public class UserResSyncAnim: ZGameEventBase<UserResSyncAnim>
    {
        public ZUserData.ItemType type;
        public bool notify;
        public ILabelUpdateAnim    animInfo;

        /// <summary>
        /// Constructs a new T through its parameterless constructor; needPlaySoundWhenUpdate is
        /// stored as notify.
        /// </summary>
        public static UserResSyncAnim Create<T>(ZUserData.ItemType type, bool needPlaySoundWhenUpdate) where T : ILabelUpdateAnim,new()
        {
            var evt             = UserResSyncAnim.Create();
            evt.type            = type;
            evt.notify          = needPlaySoundWhenUpdate;
            evt.animInfo        = new T();
            return evt;
        }

        public static UserResSyncAnim Create(ZUserData.ItemType type, ILabelUpdateAnim anim, bool notify)
        {
            var evt = UserResSyncAnim.Create();
            evt.type = type;
            evt.notify = notify;
            evt.animInfo = anim;
            return evt;
        }
    }
}
