//关卡数据
public struct LevelStruct
{
	public int Type;
	/// <summary>
	/// Like each array field here, this is null in a default LevelStruct until assigned.
	/// </summary>
	public int[] CombineIDs;
	public float[] InitPos;
	public int BgID;
	public int BarrierID;
	public int ShowBound;
	public string RedVaule;
	public int IsBoss;
	/// <summary>
	/// ItemsDropChance, ItemsDropNum and ItemsDropWeight are separate arrays, and nothing in the
	/// struct keeps their lengths equal.
	/// </summary>
	public int[] ItemsDropChance;
	public int[] ItemsDropNum;
	public int[] ItemsDropWeight;
}

/// <summary>
/// Numbered 0 and 1; casting any other int gives an unnamed value rather than an error.
/// </summary>
public enum LevelType
{
	Common = 0,
	Reward = 1
}

//奖励关组
public struct RewardCombineStruct
{
	public string ID;
	public int[] BallID;
	public int[] HitCont;
	public int EndTime;
	public int[] Coin;
}


/// <summary>
/// Values run from 0 to 9 without gaps, and Common, at 0, is the default.
/// </summary>
public enum Venom
{
	Common = 0,

	Healer = 1,
	Slower = 2,
	Spawner = 3,
	Tracker = 4,
	Rengenerationer = 5,
	Splasher = 6,
	Sprinter = 7,
	Blaster = 8,
	Obstacle = 9
}

/// <summary>
/// Numeric settings are double, so assigning them to float fields needs an explicit cast.
/// </summary>
public struct VenomStruct
{
	public string ID;
	public string Name;
	public int Type;
	public double MoveSpeed;
	public double RotateSpeed;
	public int DivideCount;
	public int DivideID;
	public double Scale;
	public double ShowSpeed;
	public int ShowValue;
	public double HitEffect;
	public double BombScale;
	public double Shake;
}
