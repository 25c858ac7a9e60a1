// The run scene's additions for the power-ups: the magnet pickup of the game's older kind
// (MagnetPowerUp, which carries its own time) on the first stretch of road.
using UnityEngine;

namespace Host
{
	public static partial class Builders
	{
		static void RegisterPowerUps()
		{
			mainGameParts["PowerUps"] = () =>
				Place(Pickup<MagnetPowerUp>(null, "MagnetPickup", "MAGNET").gameObject, 0, 150, 1);
		}
	}
}
