/*
 * Ball and coin data records: BallVO holds one ball's spawn, motion, split and effect settings,
 * and carries a jagged array of CoinVO entries, each with its own cost, count, speeds, item type
 * and probability.
 */
using UnityEngine;


namespace jalvoLia
{
	public struct BallVO
	{
		public Vector3 InitPos;

		public int BallID;

		public int Type;

		public int DivideCount;

		public int DivideValue;

		public float HitCount;

		public int Dir;

		public float RatateSpeed;

		/// <summary>
		/// Jagged, so each inner array can differ in length; in a default BallVO the outer array is
		/// null, and each inner one stays null until assigned.
		/// </summary>
		public CoinVO[][] CoinDatas;

		public float MoveSpeed;

		public float Scale;

		public int ShowValue;

		public int DivideID;

		public float HitEffect;

		public float BombScale;

		public float Shake;

		public int HasItem;

		public int ChildFlag;
	}

	public struct CoinVO
	{
		public int Cost;

		public int Count;

		public float RotateSpeed;

		public float DisappearSpeed;
		
		public int ItemType;

		public int Probability;
	}
}
