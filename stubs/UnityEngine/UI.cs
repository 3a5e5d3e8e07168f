// Stand-in for the UnityEngine.UI namespace (Unity's UI package): the game imports it but uses none of its types.
namespace UnityEngine.UI
{
    internal static class UnusedByGame { }
}
