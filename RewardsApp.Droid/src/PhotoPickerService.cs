// Stand-in for the phone's gallery picker, written for this project: the picked photo is the
// file that the setting REWARDS_PHOTO names; without it the user picks nothing. As a gallery's
// content stream, it reads once from start to end and cannot seek.
using System;
using System.IO;
using System.IO.Pipelines;
using System.Threading.Tasks;

namespace RewardsApp.Droid
{
    public class PhotoPickerService : IPhotoPickerService
    {
        public async Task<Stream> GetImageStreamAsync()
        {
            var path = Environment.GetEnvironmentVariable("REWARDS_PHOTO");
            if (string.IsNullOrEmpty(path))
                return null;
            var pipe = new Pipe(new PipeOptions(pauseWriterThreshold: 0));
            await pipe.Writer.WriteAsync(await File.ReadAllBytesAsync(path));
            await pipe.Writer.CompleteAsync();
            return pipe.Reader.AsStream();
        }
    }
}
