/*
 * Declares a contract that loads a Unity object of the requested type from a path.
 */
using UnityEngine;

namespace I2.Loc
{
	public interface IResourceManager_Bundles
	{
		UnityEngine.Object LoadFromBundle(string path, System.Type assetType);
	}
}
