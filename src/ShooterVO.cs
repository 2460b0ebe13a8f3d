/*
 * Shooter settings. ShooterType sits outside the jalvoLia namespace, while RoleState, GunType,
 * ShooterVO and PlayerVO sit inside it. PlayerVO bundles a weapons array with one separate
 * ShooterVO.
 */
using UnityEngine;
using System;


public enum ShooterType
{
    Constant = 0,       //常规武器
    Change = 1,         //变形后-武器
    Shot = 2,           //霰弹武器
    Super = 3,          //超级武器
    GreenBall = 4,      //绿球武器
    Angle = 5,          //角度随机武器
    Laser = 6,          //激光武器
    Follow = 7,         //穿透武器
    Thunder = 8         //闪光雷武器
}

namespace jalvoLia
{
	/// <summary>
	/// Init is 0, so a default RoleState is Init.
	/// </summary>
	public enum RoleState
	{
		Init = 0,
		Gaming = 1,
		Pause = 2,
		Die = 3,
		Idel = 4
	}

	/// <summary>
	/// The only member is Common, which is also the default.
	/// </summary>
	public enum GunType
	{
		Common = 0
	}

	public struct ShooterVO
	{
		public float FireBulletCount;
		public float FirePower;
		public float FireSpeedMax;
		public float BulletMoveSpeed;
		public float FireScale;
		public float NetScale;
		public float FireDistance;
		public float FireDistanceOffset;
		public float Dir;
		public bool IsInterval;
		public float MoveDistance;

		public float AngleMin;
		public float AngleMax;

		public ShooterType Type;
	}

	public struct PlayerVO
	{
		public string name;	
		/// <summary>
		/// weapons is null in a default PlayerVO; shooter is a struct, so assigning an element into
		/// it copies it, and later edits to weapons do not reach shooter.
		/// </summary>
		public ShooterVO[] weapons;
        public ShooterVO shooter;
    }
}
