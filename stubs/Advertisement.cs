// A stand-in for the ad service: no ad is fetched or shown, it only writes that one was.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static void Show() => Debug.Log("ad shown");
    }
}
