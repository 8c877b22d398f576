// Stand-in for the Unity engine UI namespace (UnityEngine.UI): four game files name it in a `using` line but use none
// of its types, so the stand-in only makes the namespace exist.
namespace UnityEngine.UI
{
	internal static class NamespaceMarker { }
}
