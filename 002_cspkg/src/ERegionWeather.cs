/// <summary>
/// Weather values, from None through Snowy, numbered 0 to 3.
/// </summary>
public enum ERegionWeather
{
    None,
    Rainy,
    Sunny,
    Snowy,
};
