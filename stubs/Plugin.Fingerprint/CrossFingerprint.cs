// Stand-in for Plugin.Fingerprint (the phone's fingerprint sensor), written for this project.
// The sensor's answer comes from the setting REWARDS_FINGERPRINT: accept (default), deny, absent.
using System;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Fingerprint.Abstractions;

namespace Plugin.Fingerprint
{
    public static class CrossFingerprint
    {
        public static IFingerprint Current { get; } = new SettingFingerprint();

        private class SettingFingerprint : IFingerprint
        {
            private static string Answer => Environment.GetEnvironmentVariable("REWARDS_FINGERPRINT") ?? "accept";

            public Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false)
            {
                return Task.FromResult(Answer != "absent");
            }

            public Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancellationToken = default)
            {
                Console.WriteLine($"FINGERPRINT: {Answer}");
                return Task.FromResult(new FingerprintAuthenticationResult(Answer == "accept"));
            }
        }
    }
}
