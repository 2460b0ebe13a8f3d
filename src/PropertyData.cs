/*
 * Upgrade-related data shapes: offline power per level with an int cost, a test weapon setup, and
 * the Property and WeaponType enums.
 */
using UnityEngine;
using UnityEngine.UI;

public struct OfflinePowerStruct
{
    public int Level;
    /// <summary>
    /// Power is double while Level and Cost are int.
    /// </summary>
    public double Power;
    public int Cost;
}


public struct TestWeaponStruct
{
	public int Speed;
	public int Power;
	public int Coin;
	public int WeaponLevel;
}

/// <summary>
/// Numbered from 0 without gaps, so FireSpeed is the default.
/// </summary>
public enum Property
{
    FireSpeed = 0,
    FirePower = 1,
    WeaponProperty_1 = 2,
    WeaponProperty_2 = 3,
    Gold = 4,
    OffLine = 5
}

public enum WeaponType
{
    GreenBall = 0,
    FireBall = 1,
    Laser = 2,
    Rocket = 3,
    Thunder = 4
}
