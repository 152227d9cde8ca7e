/// <summary>
/// The player's properties, defined by ZUserDataLogic and listened to by the labels.
/// </summary>
namespace UserDataProps
{
    /// <summary>
    /// Each Create(value) gets an instance from the base class's parameterless Create and then sets
    /// its one field. The event hands that value to its listeners.
    /// </summary>
    public class Id : ZGameEventBase<Id>
    {
        public string id;

        public static Id Create(string id)
        {
            var evt = Create();
            evt.id = id;
            return evt;
        }
    }

    public class Name : ZGameEventBase<Name>
    {
        public string name;

        public static Name Create(string name)
        {
            var evt = Create();
            evt.name = name;
            return evt;
        }
    }

    /// <summary>
    /// Has no field, so a listener learns only that the avatar changed and must read the new value
    /// elsewhere.
    /// </summary>
    public class AvatarUrl : ZGameEventBase<AvatarUrl>
    {
    }

    public class Coin : ZGameEventBase<Coin>
    {
        /// <summary>
        /// The count is a long, the same as Gem's.
        /// </summary>
        public long count;

        public static Coin Create(long count)
        {
            var evt = Create();
            evt.count = count;
            return evt;
        }
    }

    public class Gem : ZGameEventBase<Gem>
    {
        public long count;

        public static Gem Create(long count)
        {
            var evt = Create();
            evt.count = count;
            return evt;
        }
    }

    public class Level : ZGameEventBase<Level>
    {
        public int level;

        public static Level Create(int level)
        {
            var evt = Create();
            evt.level = level;
            return evt;
        }
    }

    /// <summary>
    /// Like AvatarUrl, Energy and Beauty carry nothing but the signal that the property changed.
    /// </summary>
    public class Energy : ZGameEventBase<Energy>
    {
    }

    public class Beauty : ZGameEventBase<Beauty>
    {
    }
}
