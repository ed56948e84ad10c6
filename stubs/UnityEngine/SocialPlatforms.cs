// Stand-in for the namespace UnityEngine.SocialPlatforms (the engine is not available here): the
// scripts import it and use nothing from it; a namespace exists in an assembly only with a type.
namespace UnityEngine.SocialPlatforms
{
	internal static class NamespaceMarker
	{
	}
}
