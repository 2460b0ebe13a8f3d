/*
 * Weapon value holding a single integer id.
 */
using UnityEngine;

namespace jalvoLia
{
	public struct WeaponVO
	{
		public int id;
	}
}
