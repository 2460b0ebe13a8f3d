/*
 * Round records, each an id with hp, hit count and coin, plus an hp range.
 */
using UnityEngine;

namespace jalvoLia
{
	public struct RoundVO
	{
		public int id;
		public float hp;
		public float hitCount;
		public float coin;
	}

	public struct RoundHpRangeVO
	{
		public float minHp;
		public float maxHp;
	}
}
