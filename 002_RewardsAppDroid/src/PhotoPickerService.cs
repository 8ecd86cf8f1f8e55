// Stand-in for the phone's gallery picker, written for this project: the picked photo is the
// file that the setting REWARDS_PHOTO names; without it the user picks nothing.
using System;
using System.IO;
using System.Threading.Tasks;

namespace RewardsApp.Droid
{
    public class PhotoPickerService : IPhotoPickerService
    {
        public Task<Stream> GetImageStreamAsync()
        {
            var path = Environment.GetEnvironmentVariable("REWARDS_PHOTO");
            return Task.FromResult(string.IsNullOrEmpty(path) ? null : (Stream)File.OpenRead(path));
        }
    }
}
