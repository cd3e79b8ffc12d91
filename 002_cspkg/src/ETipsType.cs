public enum ETipsType
{
    /// <summary>
    /// None is -1, so Stronger is 0; EPlayerHelpType, with the same names, gives Stronger the value
    /// 1.
    /// </summary>
    None = -1,
    Stronger,       //变强TIPS
    Richer,         //变富TIPS
    HomeDefence,    //防守TIPS
    Diamond,        //钻石招募
}
