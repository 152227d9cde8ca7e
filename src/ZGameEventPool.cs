public partial class ZGameEventBase<T> {

	/// <summary>
	/// The events that take their instance from Pool get it as Create hands it out.
	/// </summary>
	public static class Pool {
		public static T Get() {
			return Create();
		}
	}
}
