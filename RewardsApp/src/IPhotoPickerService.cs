/*
 * An asynchronous contract that supplies a picked image as a stream.
 */
using System.IO;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace RewardsApp
{
    [Preserve(AllMembers = true)]
    public interface IPhotoPickerService
    {
        Task<Stream> GetImageStreamAsync();
    }
}
