/*
 * Two pointer sources: Mouse at 0, which is the default, and Touch at 1.
 */
namespace Rewired.Integration.UnityUI
{
	public enum PointerEventType
	{
		Mouse,
		Touch
	}
}
