/// <summary>
/// Map path names. CONST_STRING_JASONSTRINGMARK stands in the place of a map file or JSON text
/// when the map comes as ready data (a LogicalMap built from the server's home map): it is not
/// empty, so the loaders take the given map data instead of reading a file.
/// </summary>
public static class GamePathDefine_Map
{
    public const string CONST_STRING_JASONSTRINGMARK = "JSONSTRING";
}
