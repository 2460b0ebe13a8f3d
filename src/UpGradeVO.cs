/*
 * Upgrade request: a cost, an int callback and a property index.
 */
using UnityEngine;
using System;

namespace jalvoLia
{
	public struct UpGradeVO
	{
		public float cost;
		public Action<int> onUpGrade;
		public int propertyIndex;
	}
}
