// Stand-in for Unity's social API: UnityEngine.Social and the UnityEngine.SocialPlatforms interfaces the game reaches
// through it. There is no social service here; the active platform is the one a plug-in (Play Games) activates.
namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string userName { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        public static ISocialPlatform Active { get; set; }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }
    }
}
