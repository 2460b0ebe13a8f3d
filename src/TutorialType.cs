/// <summary>
/// Tutorial steps 0 to 3; DestroyCubes and DisPower are aliases for 1 and 2.
/// </summary>
public enum TutorialType
{
    HowToPlay = 0,
    OpenUpGradeView = 1,
    UpGradePower = 2,
    Finish = 3,
    DestroyCubes = OpenUpGradeView,
    DisPower = UpGradePower
}
