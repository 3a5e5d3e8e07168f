// Stand-in for Unity's Social API as Google Play Games serves it (not available here): no local user is
// signed in until the host or a test calls Social.HostSignIn; HostSignOut signs them out again.
namespace UnityEngine.SocialPlatforms
{
    public class LocalUser
    {
        public bool authenticated { get; internal set; }
        public string userName { get; internal set; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static SocialPlatforms.LocalUser localUser { get; } = new SocialPlatforms.LocalUser();

        static Social() { Engine.Resetting += HostSignOut; }

        /// <summary>The host or a test signs the local user in under that name.</summary>
        public static void HostSignIn(string userName)
        {
            localUser.userName = userName;
            localUser.authenticated = true;
        }

        public static void HostSignOut()
        {
            localUser.userName = null;
            localUser.authenticated = false;
        }
    }
}
