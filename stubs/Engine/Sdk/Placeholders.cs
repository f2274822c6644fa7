// Stand-in for the GoogleMobileAds and HOTween SDKs: src only imports their namespaces (ads and tweens go elsewhere).
namespace GoogleMobileAds.Api
{
    /// <summary>Placeholder so that `using GoogleMobileAds.Api;` resolves.</summary>
    public static class MobileAds { }
}

namespace Holoville.HOTween
{
    /// <summary>Placeholder so that `using Holoville.HOTween;` resolves.</summary>
    public static class HOTween { }
}
