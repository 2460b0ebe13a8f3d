/*
 * Weapon configuration. WeaponStruct holds per-weapon settings and per-level caps,
 * WeaponLevelStruct holds five numbered stat groups, and MaxWeaponState names weapon states, some
 * of them under two names.
 */
using UnityEngine;

public struct WeaponStruct
{
	public string ID;
    public string[] TitleName;
	public string ImageName;
	public int UnLockLevel;
	public float FireDistance;
	/// <summary>
	/// This is an int, while FireDistance and ShooterVO's FireDistanceOffset are float; the int
	/// converts to float implicitly.
	/// </summary>
	public int FireDistanceOffset;
	public float BulletSpeed;
	/// <summary>
	/// null in a default WeaponStruct until assigned.
	/// </summary>
	public int[] LevelMax;
}

/// <summary>
/// Fields are grouped by suffix _1 to _5; scales, distances and widths are float, but powers and
/// costs are strings, so they must be parsed before any arithmetic.
/// </summary>
public struct WeaponLevelStruct
{
	public float FireScale_1;
	public string FireScaleCost_1;
	public string FirePower_1;
	public string FirePowerCost_1;


	public float FireDistance_2;
	public string FireDistanceCost_2;
	public string FirePower_2;
	public string FirePowerCost_2;

	public float FireWide_3;
	public string FireWideCost_3;
	public string FirePower_3;
	public string FirePowerCost_3;

	public float FireScale_4;
	public string FireScaleCost_4;
	public string FirePower_4;
	public string FirePowerCost_4;

	public float FireScale_5;
	public float FireNetScale_5;
	public string FireScaleCost_5;
	public string FirePower_5;
	public string FirePowerCost_5;
}


/// <summary>
/// None shares 0 with UnUsed and ReadyAdUse shares 3 with AdUse, so a switch cannot list both names
/// of a pair as separate cases.
/// </summary>
public enum MaxWeaponState
{
	UnUsed = 0,
	Free = 1,
	HasBeenFree = 2,
	AdUse = 3,
	HasBeenAdUse = 4,
	None = UnUsed,
	ReadyAdUse = AdUse,
}
