// Stand-in of the Unity engine for running the game's scripts outside the engine: the UnityEngine.SocialPlatforms
// namespace, which a game file imports without using any of its types.
namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string userName { get; }
        string id { get; }
        bool authenticated { get; }
    }
}
