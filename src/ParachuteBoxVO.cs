/*
 * Plain data for a parachute box: two angles, two speeds and two times.
 */
using UnityEngine;


namespace jalvoLia
{
	public struct ParachuteBoxVO
	{
		public float BoxAngle;
		public float BoxSpeed;
		public float ParachuteAngle;
		public float ParachuteSpeed;
		public float FlashTime;
		public float EndTime;
	}
}
