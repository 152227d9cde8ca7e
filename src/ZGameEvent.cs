/*
 * Create returns a pooled instance of each concrete event type T.
 */
using UnityEngine;

public class ZGameEvent {
}

public partial class ZGameEventBase<T> : ZGameEvent where T: ZGameEventBase<T>, new() {

	public static T Create() {
		return ZEventObjectPool.Instance.GetNew<T>();
	}
}
