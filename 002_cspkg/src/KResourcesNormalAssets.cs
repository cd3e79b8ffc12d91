/// <summary>
/// Asset ids (of the asset store, Maps/AssetStore) of shared assets.
/// </summary>
public static class KResourcesNormalAssets
{
    public static class Prefab
    {
        /// <summary>
        /// The popup menu of a selected object on the home island.
        /// </summary>
        public const int popupMenu = 100000075;

        /// <summary>
        /// The speech bubble shown over a tapped soldier or villager.
        /// </summary>
        public const int tipForCommonNPC = 100000065;
    }
}
