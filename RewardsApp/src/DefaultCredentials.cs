/*
 * Credentials type deriving from ServiceClientCredentials that adds no members of its own.
 */
using Microsoft.Rest;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms.Internals;

namespace RewardsApp
{
    [Preserve(AllMembers = true)]
    public class DefaultCredentials : ServiceClientCredentials
    {
    }
}
