/*
 * Social action outcomes Success, Fail and Cancel, numbered from 0.
 */
namespace ZSocial
{
	public enum ActionResult
	{
		Success,
		Fail,
		Cancel,
	}
}
