// Stand-in for Syncfusion's licensing library (Syncfusion.Licensing), written for the RewardsApp
// project; not Syncfusion's code.
using System;

namespace Syncfusion.Licensing
{
    /// <summary>
    /// Licence registration. The stand-in accepts no key: every key is reported as not valid and
    /// the app goes on as it would with an unlicensed library.
    /// </summary>
    public static class SyncfusionLicenseProvider
    {
        /// <summary>
        /// Checks the licence key. No key is valid; a message saying so is written to the console.
        /// </summary>
        public static void RegisterLicense(string key)
        {
            Console.WriteLine("Syncfusion licence: the licence key is not valid.");
        }
    }
}
