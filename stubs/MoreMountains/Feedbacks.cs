// Stand-in for More Mountains' Feel (not the real package): the MoreMountains.Feedbacks namespace, which scripts
// import but use nothing from.
namespace MoreMountains.Feedbacks
{
    public class MMFeedbacks : UnityEngine.MonoBehaviour
    {
    }
}
