// Stand-in for the Google Play Games plugin's namespaces (Google's Unity plugin, not available here): the game
// imports them but uses none of their types yet; sign-in goes through Social (Social.cs).
namespace GooglePlayGames
{
    internal static class UnusedByGame { }
}

namespace GooglePlayGames.BasicApi
{
    internal static class UnusedByGame { }
}
