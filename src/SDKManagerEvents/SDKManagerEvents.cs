/*
 * Event types for the results of platform calls: saving an image or video to the gallery, gallery
 * permission, and sharing through Fbm, plus a raw callback that carries a kind and a string. Each
 * type with data has a static Create overload that takes an instance from the base class's
 * parameterless Create, then fills its fields before returning it.
 */
namespace SDKManagerEvents
{
	/// <summary>
	/// A platform callback relayed by ZSDKManager: its kind and the string it carried.
	/// </summary>
	public class SDKManagerCB : ZGameEventBase<SDKManagerCB>
	{
		public CBType cbType;
		public string cbStr;

		public static SDKManagerCB Create(CBType cbType, string cbStr)
		{
			var evt = Create();
			evt.cbType = cbType;
			evt.cbStr = cbStr;
			return evt;
		}
	}

	public class SaveImageToGalleryDone : ZGameEventBase<SaveImageToGalleryDone>
	{
		public bool successful;

		public static SaveImageToGalleryDone Create(bool successful)
		{
			var evt = Create();
			evt.successful = successful;
			return evt;
		}
	}

	public class SaveVideoToGalleryDone : ZGameEventBase<SaveVideoToGalleryDone>
	{
		public bool successful;

		public static SaveVideoToGalleryDone Create(bool successful)
		{
			var evt = Create();
			evt.successful = successful;
			return evt;
		}
	}

	public class SucceedInGrantingPermissionToGallery : ZGameEventBase<SucceedInGrantingPermissionToGallery>
	{
	}

	public class FailedToGrantPermissionToGallery : ZGameEventBase<FailedToGrantPermissionToGallery>
	{
	}

	/// <summary>
	/// Only the failure case carries text; success and cancel are separate events with no fields,
	/// so a listener tells the outcome apart by event type.
	/// </summary>
	public class FailedToShareFbm : ZGameEventBase<FailedToShareFbm>
	{
		public string errorMessage;

		public static FailedToShareFbm Create(string errorMessage)
		{
			var evt = Create();
			evt.errorMessage = errorMessage;
			return evt;
		}
	}

	public class SucceedInSharingFbm : ZGameEventBase<SucceedInSharingFbm>
	{
	}

	public class CancelShareFbm : ZGameEventBase<CancelShareFbm>
	{
	}
}
