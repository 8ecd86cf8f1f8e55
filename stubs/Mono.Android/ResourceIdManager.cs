// Stand-in for Android.Runtime.ResourceIdManager (Mono.Android), written for this project so that
// the Android head's generated Resource classes compile. With no Android resources packed here,
// there are no resource ids to update.
namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
