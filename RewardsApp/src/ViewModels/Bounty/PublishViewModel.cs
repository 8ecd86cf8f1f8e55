/*
 * Holds the form state for publishing a new bounty and sends it to the server as one multipart PUT
 * request. The constructor fills defaults (start now, expiry one day later at the same time of
 * day) and the sources for bounty types and areas. PublishCommand's predicate requires a filled
 * title, description and category, an amount of at least one and an access token. The command then
 * encodes the fields, shrinks each attached image to a 512-pixel-wide JPEG and maps the response
 * status to ErrorMessage, where an empty string marks success.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Composition;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using RewardsApp.Models;
using RewardsApp.Resources;
using SkiaSharp;
using Xamarin.Forms.Internals;
using Command = Xamarin.Forms.Command;

namespace RewardsApp.ViewModels.Bounty
{
    /// <summary>
    /// Export lets a System.Composition container supply this view model under its own type.
    /// </summary>
    [Preserve(AllMembers = true)]
    [Export(typeof(PublishViewModel))]
    public class PublishViewModel : BaseViewModel
    {
        public PublishViewModel()
        {
            startDate   = DateTime.Now.Date;
            // Time of day as a TimeSpan, so StartDate plus StartTime rebuilds the current moment;
            // the expiry default uses the same time one day later.
            startTime   = (DateTime.Now - DateTime.Now.Date);
            expireDate  = (DateTime.Now.Date).AddDays(1);
            expireTime  = (DateTime.Now - DateTime.Now.Date);
            managed     = false;
            targetMany  = false;
            Images      = new ObservableCollection<UploadImage>();
            BountyTypes = new ObservableCollection<string>(SharedResources.BountyTypes);

            // Two nested collections: the province names from SharedResources.Locations, and a
            // fixed single-entry column.
            Areas = new ObservableCollection<object>
                    {
                        new ObservableCollection<object>(from x in SharedResources.Locations
                                                         select x.Province),
                        new ObservableCollection<object>(new List<string>
                                                         {
                                                                 "中国"
                                                         })
                    };

            PublishCommand = new Command(async () =>
            {
                IsBusy = true;

                try
                {
                    using (var handler = new HttpClientHandler())
                    {
                        using (var client = new HttpClient(handler))
                        {
                            // Authorization goes on the default headers, so the PUT below carries
                            // the token.
                            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("bearer", AccessToken);

                            // Date and time of day are joined in local time, converted to UTC and
                            // written in round-trip format; at UTC+8, a 09:30 local start is sent
                            // as 01:30 UTC.
                            var startTimeStamp = (StartDate + StartTime).ToUniversalTime().ToString("O");
                            var expireTimeStamp = (ExpireDate + ExpireTime).ToUniversalTime().ToString("O");

                            // Both timestamps go under the same TimeRange name, start first and
                            // expiry second. Amount uses the invariant culture so the decimal
                            // separator is a dot whatever the device locale, and Managed and
                            // TargetMany are sent as True or False, or as an empty string if set
                            // to null.
                            var formData =
                                    new MultipartFormDataContent
                                    {
                                            {new StringContent(Title), "Title"},
                                            {new StringContent(Convert.ToString(Amount, System.Globalization.CultureInfo.InvariantCulture)), "Amount"},
                                            {new StringContent(Description), "Description"},
                                            {new StringContent(Category), "Category"},
                                            {new StringContent(startTimeStamp), "TimeRange"},
                                            {new StringContent(expireTimeStamp), "TimeRange"},
                                            {new StringContent(Managed.ToString()), "Managed"},
                                            {new StringContent(TargetMany.ToString()), "TargetMany"}
                                    };

                            // Each selected location becomes its own Location part, using the
                            // item's ToString text; a null list adds none.
                            Location?.ForEach(x => formData.Add(new StringContent(x.ToString()), "Location"));

                            foreach (var image in Images)
                            {
                                try
                                {
                                    // Each image arrives as base64 and is scaled to 512 pixels
                                    // wide with its aspect ratio kept: 1024×768 gives ratio 0.75
                                    // and a 512×384 result, while a 300-pixel-wide image is scaled
                                    // up.
                                    var rawImage = SKBitmap.Decode(Convert.FromBase64String(image.Content));
                                    var ratio = (rawImage.Height * 1.0 / rawImage.Width);
                                    var scaledImage = new SKBitmap(new SKImageInfo(512, (int) Math.Round(512 * ratio, 0)));
                                    rawImage.ScalePixels(scaledImage, SKFilterQuality.High);

                                    // Re-encoded as JPEG at quality 100 and sent as an Images part
                                    // with the fixed file name imageFile, whatever the source
                                    // format.
                                    var streamContent = new StreamContent(SKImage.FromBitmap(scaledImage).Encode(SKEncodedImageFormat.Jpeg, 100).AsStream());
                                    streamContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
                                                                                {
                                                                                        Name     = "Images",
                                                                                        FileName = "imageFile"
                                                                                };
                                    formData.Add(streamContent);
                                }
                                catch (Exception ex)
                                {
                                    // One bad image stops the whole publish before any request is
                                    // sent and shows the exception text; the finally block still
                                    // clears IsBusy.
                                    ErrorMessage = ex.Message;
                                    return;
                                }
                            }

                            // The bounty is sent with PUT to api/bounty under the configured base
                            // URI.
                            var response = await client.PutAsync(new Uri(new Uri(Constants.BaseUri), "api/bounty"), formData);
                            // Only 201 Created clears ErrorMessage; 207, 400, 403 and 451 each get
                            // their own localized text, and any other status, or a null response,
                            // falls to the default message.
                            ErrorMessage = response?.StatusCode switch
                            {
                                    HttpStatusCode.Created => string.Empty,
                                    HttpStatusCode.MultiStatus => Language.Publish207,
                                    HttpStatusCode.BadRequest => Language.Publish400,
                                    HttpStatusCode.Forbidden => Language.Publish403,
                                    HttpStatusCode.UnavailableForLegalReasons => Language.Publish451,
                                    _ => Language.PublishDefaultError
                            };
                        }
                    }
                }
                catch (Exception)
                {
                    // Failures outside image processing, such as a network error or timeout, show
                    // the default publish error.
                    ErrorMessage = Language.PublishDefaultError;
                }
                finally
                {
                    IsBusy = false;
                }
            }, () => !IsBusy.GetValueOrDefault(false)                                          &&
                     !string.IsNullOrEmpty(Title)                                              &&
                     !string.IsNullOrEmpty(Description)                                        &&
                     !string.IsNullOrEmpty(Category)                                           &&
                     Amount.GetValueOrDefault() >= 1d &&
                     !string.IsNullOrEmpty(AccessToken));
        }

        public string Title
        {
            get => title;
            set
            {
                SetProperty(ref title, value);
            }
        }

        /// <summary>
        /// Nullable so an empty entry can be held; null counts as zero and so fails the
        /// at-least-one rule.
        /// </summary>
        public double? Amount
        {
            get => amount;
            set
            {
                SetProperty(ref amount, value);
            }
        }

        public string Description
        {
            get => description;
            set
            {
                SetProperty(ref description, value);
            }
        }

        public string Category
        {
            get => category;
            set
            {
                SetProperty(ref category, value);
            }
        }

        public List<object> Location
        {
            get => location;
            set
            {
                SetProperty(ref location, value);
            }
        }

        public DateTime StartDate
        {
            get => startDate;
            set
            {
                SetProperty(ref startDate, value);
            }
        }

        public TimeSpan StartTime
        {
            get => startTime;
            set
            {
                SetProperty(ref startTime, value);
            }
        }

        public DateTime ExpireDate
        {
            get => expireDate;
            set
            {
                SetProperty(ref expireDate, value);
            }
        }

        public TimeSpan ExpireTime
        {
            get => expireTime;
            set
            {
                SetProperty(ref expireTime, value);
            }
        }

        /// <summary>
        /// Nullable but set to false by the constructor, so it is sent as False unless changed.
        /// </summary>
        public bool? Managed
        {
            get => managed;
            set
            {
                SetProperty(ref managed, value);
            }
        }

        public bool? TargetMany
        {
            get => targetMany;
            set
            {
                SetProperty(ref targetMany, value);
            }
        }

        /// <summary>
        /// Each UploadImage supplies base64 Content that PublishCommand decodes and rescales.
        /// </summary>
        public ObservableCollection<UploadImage>  Images      { get; }
        public ObservableCollection<string>       BountyTypes { get; }
        public ObservableCollection<object>       Areas       { get; }
        public Command                            PublishCommand                  { get; }
        private string                            title;
        private double?                           amount;
        private string                            description;
        private string                            category;
        private List<object>                    location;
        private DateTime                          startDate;
        private TimeSpan                          startTime;
        private DateTime                          expireDate;
        private TimeSpan                          expireTime;
        private bool?                             managed;
        private bool?                             targetMany;
    }
}
