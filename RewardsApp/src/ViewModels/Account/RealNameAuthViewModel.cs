/*
 * Submits a real-name verification request. AuthCommand builds a multipart form with RealName, SSN
 * and every entry of Images, each re-encoded as a JPEG 512 pixels wide. It PUTs the form to
 * api/realnameauth with the access token as a bearer header. Only a 201 Created response counts as
 * success; the stored AuthTicket preference is then rewritten with RealNameStatus set to Auditing.
 * Every other outcome leaves a message in ErrorMessage.
 */
using System;
using System.Collections.ObjectModel;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using RewardsApp.Models;
using RewardsApp.Resources;
using SkiaSharp;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace RewardsApp.ViewModels.Account
{
    [Preserve(AllMembers = true)]
    [System.Composition.Export(typeof(RealNameAuthViewModel))]
    public class RealNameAuthViewModel : BaseViewModel
    {
        public Command AuthCommand { get; }

        public ObservableCollection<UploadImage> Images { get; } = new ObservableCollection<UploadImage>();

        private string realName;

        public string RealName
        {
            get => realName;

            set => SetProperty(ref realName, value);
        }

        private string ssn;

        public string SSN
        {
            get => ssn;

            set => SetProperty(ref ssn, value);
        }

        public RealNameAuthViewModel()
        {
            // Enabled only when not busy, RealName, SSN and AccessToken are all non-empty, and
            // Images holds exactly two entries.
            AuthCommand = new Command(async () =>
            {
                IsBusy = true;

                try
                {
                    using var handler = new HttpClientHandler();
                    using var client = new HttpClient(handler);
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("bearer", AccessToken);

                    var formData = new MultipartFormDataContent
                    {
                        { new StringContent(RealName), "RealName" },
                        { new StringContent(SSN), "SSN" }
                    };

                    // Each UploadImage carries base64 content. A decode or resize failure sets
                    // ErrorMessage to the exception's message and returns before any request is
                    // sent, while finally still clears IsBusy.
                    foreach (var item in Images)
                    {
                        try
                        {
                            var bytes = Convert.FromBase64String(item.Content);
                            var bitmap = SKBitmap.Decode(bytes);
                            // The height follows the aspect ratio at a fixed width of 512. For a
                            // 1024x768 image, the scale is 0.75 and the height is 384. For
                            // 600x800, the scale is about 1.333, so 682.67 rounds to 683.
                            var resizeScale = bitmap.Height * 1.0 / bitmap.Width;
                            var resizeWidth = 512;
                            var resizedBitmap = new SKBitmap(new SKImageInfo(resizeWidth, (int)Math.Round(resizeWidth * resizeScale, 0)));

                            bitmap.ScalePixels(resizedBitmap, SKFilterQuality.High);

                            // Encodes the resized image as a JPEG at quality 100.
                            var streamContent = new StreamContent(SKImage.FromBitmap(resizedBitmap)
                                    .Encode(SKEncodedImageFormat.Jpeg, 100)
                                    .AsStream());
                            // Every image part uses the same field name, Images, and the same file
                            // name.
                            streamContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
                            {
                                Name = "Images",
                                FileName = "imageFile"
                            };
                            formData.Add(streamContent);
                        }
                        catch (Exception ex)
                        {
                            ErrorMessage = ex.Message;
                            return;
                        }
                    }

                    // The path is resolved against Constants.BaseUri by standard URI rules, so a
                    // base without a trailing slash loses its last path segment.
                    var response = await client.PutAsync(new Uri(new Uri(Constants.BaseUri), "api/realnameauth"), formData);
                    if (response.StatusCode == HttpStatusCode.Created)
                    {
                        ErrorMessage = string.Empty;

                        // Only RealNameStatus changes, and every other field of the stored ticket
                        // is written back as it was read.
                        var ticket = JsonConvert.DeserializeObject<AuthTicket>(Preferences.Get("AuthTicket", string.Empty));
                        ticket.RealNameStatus = "Auditing";
                        Preferences.Set("AuthTicket", JsonConvert.SerializeObject(ticket));
                    }
                    else
                        ErrorMessage = Language.RealNameRequestFailure;
                }
                catch (Exception)
                {
                    // Any exception in the request or the ticket update gets the same generic
                    // failure message.
                    ErrorMessage = Language.RealNameRequestFailure;
                }
                finally
                {
                    IsBusy = false;
                }
            }, () => !(IsBusy ?? false) && !string.IsNullOrEmpty(RealName) && !string.IsNullOrEmpty(SSN) && !string.IsNullOrEmpty(AccessToken) && Images.Count == 2);
        }
    }
}
