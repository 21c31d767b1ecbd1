// Stand-in for the Facebook Audience Network SDK (types only).
namespace AudienceNetwork
{
    public class NativeAd { }
    public class AdChoices { }
}
