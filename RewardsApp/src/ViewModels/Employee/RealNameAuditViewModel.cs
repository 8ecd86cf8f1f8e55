/*
 * Lets an employee review pending real-name verification requests and approve or reject each one
 * through the rewards web API. `GetRequestsCommand` fetches unaudited records. It decodes the two
 * base64 ID-card pictures of each record with SkiaSharp, re-encodes them as JPEG, and adds them to
 * `AuditingRequests` with their aspect ratios for display. The pass and reject commands send the
 * same audit request and differ only in the authenticated flag. Each command creates and disposes
 * its own API client and sets `IsBusy` while it runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using RewardsApp.Service;
using RewardsApp.Service.Models;
using RewardsApp.Models;
using SkiaSharp;
using static System.Convert;
using RewardsApp.Resources;

namespace RewardsApp.ViewModels.Employee
{
    [Preserve(AllMembers = true)]
    public class RealNameAuditViewModel : EmployeeViewModel, ISharedViewModel
    {
        public Command GetRequestsCommand { get; }
        public Command<string> RealNameAuditPassCommand { get; }
        public Command<string> RealNameAuditRejectCommand { get; }
        /// <summary>
        /// Records shown for review, each holding image sources and width-to-height ratios for both
        /// ID-card sides.
        /// </summary>
        public ObservableCollection<RealNameAuth> AuditingRequests { get; } = new ObservableCollection<RealNameAuth>();

        public RealNameAuditViewModel()
        {
            RealNameAuditRejectCommand = new Command<string>(
                execute: async (id) => {
                    IsBusy = true;
                    try
                    {
                        using (var service = new RewardsAPI(new Microsoft.Rest.TokenCredentials(AccessToken)) { BaseUri = new Uri(Constants.BaseUri) })
                        {
                            await service.AuditRealNameAuthAsync(new RealNameAuthAuditBindingModel()
                            {
                                RealNameAuthId = new Guid(id),
                                IsAuthenticated = false
                            });
                            // A successful reject clears any message left by an earlier failed
                            // action.
                            ErrorMessage = string.Empty;
                        }
                    }
                    catch(Exception ex)
                    {
                        ErrorMessage = Language.RealNameActionError;
                    }
                    finally
                    {                       
                        IsBusy = false; 
                    }
                },
                canExecute: (id) => !string.IsNullOrEmpty(id) && IsBusy != true && !string.IsNullOrEmpty(AccessToken)
            );

            RealNameAuditPassCommand = new Command<string>(
                execute: async (id) => {
                    IsBusy = true;
                    try
                    {
                        using (var service = new RewardsAPI(new Microsoft.Rest.TokenCredentials(AccessToken)) { BaseUri = new Uri(Constants.BaseUri) })
                        {
                            await service.AuditRealNameAuthAsync(new RealNameAuthAuditBindingModel()
                            {
                                RealNameAuthId = new Guid(id),
                                IsAuthenticated = true
                            });
                            ErrorMessage = string.Empty;
                        }
                    }
                    catch (Exception ex)
                    {
                        ErrorMessage = Language.RealNameActionError;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                },
                canExecute: (id) => !string.IsNullOrEmpty(id) && IsBusy != true && !string.IsNullOrEmpty(AccessToken)
            );

            GetRequestsCommand = new Command(
                execute: async () => {
                    IsBusy = true;
                    // The list is cleared before the call starts, so a failed fetch leaves it
                    // empty.
                    AuditingRequests.Clear();
                    try
                    {
                        using (var service = new RewardsAPI(new Microsoft.Rest.TokenCredentials(AccessToken)) { BaseUri = new Uri(Constants.BaseUri) })
                        {
                            var unauditedRecords = await service.GetUnauditedRecordsAsync();
                            // A null or empty reply leaves the list empty.
                            if (unauditedRecords != null && unauditedRecords.Any())
                            {
                                unauditedRecords.ForEach(x =>
                                {
                                    // The prefix is cut by its length alone. Each `IdCardA` and
                                    // `IdCardB` string is assumed to begin with a header of
                                    // exactly this many characters, followed by the base64 data.
                                    int headerLength = "data:image/jpeg;base64,".Length;
                                    var imageA = SKBitmap.Decode(FromBase64String(x.IdCardA.Substring(headerLength)));
                                    // Multiplying by 1.0 forces floating-point division. For
                                    // example, a 1600×1000 image gives 1.6 instead of the integer
                                    // result 1.
                                    double ratioA = imageA.Width * 1.0 / imageA.Height;
                                    // The bitmap is re-encoded as JPEG at quality 100. The
                                    // resulting data is kept so that the image source can open a
                                    // stream from it whenever the view asks.
                                    var imageDataA = SKImage.FromBitmap(imageA).Encode(SKEncodedImageFormat.Jpeg, 100);

                                    var imageB = SKBitmap.Decode(FromBase64String(x.IdCardB.Substring(headerLength)));
                                    double ratioB = imageB.Width * 1.0 / imageB.Height;
                                    var imageDataB = SKImage.FromBitmap(imageB).Encode(SKEncodedImageFormat.Jpeg, 100);

                                    // Each record is added as soon as it is decoded. If one record
                                    // throws, the loop stops and the records added before it stay
                                    // in the list.
                                    AuditingRequests.Add(new RealNameAuth
                                    {
                                        Id = x.Id,
                                        RealName = x.RealName,
                                        Ssn = x.Ssn,
                                        CreateTime = x.CreateTime,
                                        IdCardA = ImageSource.FromStream(() => imageDataA.AsStream()),
                                        RatioA = ratioA,
                                        IdCardB = ImageSource.FromStream(() => imageDataB.AsStream()),
                                        RatioB = ratioB,
                                        Audited = x.Audited
                                    });
                                });                                
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                },
                canExecute: () => IsBusy != true && !string.IsNullOrWhiteSpace(AccessToken)
            );            
        }
    }
}
