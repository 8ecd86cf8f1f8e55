/*
 * Holds a real-name authentication record with both ID card images as ImageSource values. It also
 * holds a bindable image-with-caption item for uploads.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace RewardsApp.Models
{
    [Preserve(AllMembers = true)]
    public class RealNameAuth
    {
        public string Id { get; set; }
        public string RealName { get; set; }
        public string Ssn { get; set; }
        public ImageSource IdCardA { get; set; }
        /// <summary>
        /// RatioA and RatioB sit beside each card image; nothing in this class computes them from
        /// the images.
        /// </summary>
        public double RatioA { get; set; }
        public ImageSource IdCardB { get; set; }
        public double RatioB { get; set; }
        public bool? Audited { get; set; }
        public string CreateTime { get; set; }
    }

    [Preserve(AllMembers = true)]
    public class UploadImage : BindableModel
    {
        ImageSource imageSource;
        public ImageSource ImageSource
        {
            get { return imageSource; }
            set { SetProperty(ref imageSource, value); }
        }

        public string Content { get; set; }
    }
}
