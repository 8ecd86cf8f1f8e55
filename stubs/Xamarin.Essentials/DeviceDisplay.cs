// Stand-in for Xamarin.Essentials.DeviceDisplay, written for this project: the display of a
// phone in portrait (2340 pixels high at density 2.75).
namespace Xamarin.Essentials
{
    public static class DeviceDisplay
    {
        public static DisplayInfo MainDisplayInfo => new DisplayInfo(2340, 2.75);
    }

    public readonly struct DisplayInfo
    {
        public DisplayInfo(double height, double density)
        {
            Height = height;
            Density = density;
        }

        public double Height { get; }

        public double Density { get; }
    }
}
