// Stand-in for the Kongregate/Kartridge SDK's KartridgeBindings, answering as a machine without the
// Kartridge client: the game must be relaunched through Kartridge, and the API does not initialise.

namespace Kongregate
{
	public static class KartridgeBindings
	{
		public static bool KongregateAPI_RestartWithKartridgeIfNeeded(uint gameId) => true;

		public static bool KongregateAPI_Initialize(string settings) => false;

		public static void KongregateAPI_Update() { }

		public static void KongregateAPI_Shutdown() { }

		public static void KongregateStats_Submit(string statName, long value) { }
	}
}
