// Stand-in for UnityEngine.Rendering (SortingGroup).
namespace UnityEngine.Rendering
{
	public class SortingGroup : Behaviour {}
}
