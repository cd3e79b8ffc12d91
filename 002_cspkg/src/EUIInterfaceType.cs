/// <summary>
/// Explicit values 0 to 4: Research and TopPlayer are 1 and 2, Mission and LeagueRank are 3 and 4.
/// </summary>
public enum EUIInterfaceType
{
    None = 0,

    //武将属性界面
    Research = 1,
    TopPlayer = 2,

    //主界面里的UI
    Mission = 3,
    LeagueRank = 4,
}
