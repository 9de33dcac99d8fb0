// Stand-in for Unity's SocialPlatforms (not the real engine): the scripts name the namespace in a using
// and use none of its types; ISocialPlatform is here only so that the namespace exists.
namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform { }
}
