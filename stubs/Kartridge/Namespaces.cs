// Stand-in for the Kartridge SDK's namespaces, which the game imports but does not use.
namespace Kartridge
{
	internal class NamespaceAnchor
	{
	}
}

namespace Kartridge.Achievements
{
	internal class NamespaceAnchor
	{
	}
}

namespace Kartridge.Credits
{
	internal class NamespaceAnchor
	{
	}
}

namespace Kartridge.Models
{
	internal class NamespaceAnchor
	{
	}
}

namespace Kartridge.OfflineZones
{
	internal class NamespaceAnchor
	{
	}
}
