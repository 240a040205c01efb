// Stand-in for two Unity namespaces that src/ names in a `using` line (Helper.cs, InAppBillingManager.cs)
// but takes no type from: each holds one internal marker so that the `using` resolves.
namespace UnityEngine.UI { internal static class NamespaceMarker { } }
namespace UnityEngine.SocialPlatforms.GameCenter { internal static class NamespaceMarker { } }
