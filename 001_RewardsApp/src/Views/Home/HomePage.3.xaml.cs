using RewardsApp.ViewModels.Home;
using Syncfusion.SfTabView;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using RewardsApp.Resources;
using System.Collections.Generic;
using System.Linq;
using System;
using RewardsApp.Common;
using RewardsApp.Views.Popup;
using Syncfusion.SfPullToRefresh;
using SystemModals;
using RewardsApp.Models;
using RewardsApp.Models.Points;

namespace RewardsApp.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Preserve(AllMembers = true)]
    public partial class HomePage : ContentPage
    {
		private int IndexItem = -1;
		private AccountPopupMenu AccountPopupMenu { get; set; }

		public HomePage()
        {
            InitializeComponent();
            Translator Translator = Translator.Instance;
			LogoImage.Source = AppResources.HomePageBackImage;
			Comment.Text = Translator["Comment"];
			EntryCodeButton.Text = Translator["WalletTotalInputButton"];
			EventButton.Text = Translator["WalletTotalGiftButton"];

			// This flag is set on every construction of the page, before the view model is
			// created.
			SessionInfo.MeltevelFlag = true;

			// The view model is assigned last, after the static texts and images are set.
			BindingContext = new HomePageViewModel();
		}

        /// <summary>
        /// Each access builds a new template. Every generated row gets its own tap handler that
        /// routes to GotoDetailPage.
        /// </summary>
        public DataTemplate RecentItemTemplate => new DataTemplate(() =>
        {
            var grid = new Grid();
            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += GotoDetailPage;
            grid.GestureRecognizers.Add(tapGesture);
            grid.RowDefinitions.Add(new RowDefinition());
            grid.RowDefinitions.Add(new RowDefinition());
            grid.RowDefinitions.Add(new RowDefinition());

            var backImage = new Image
            {
                Source = "recentBack.jpg",
                Aspect = Aspect.AspectFill
            };
            // The background spans all three rows so the text labels are drawn over it.
            Grid.SetRowSpan(backImage, 3);
            grid.Children.Add(backImage);

            var amountLabel = new Label
            {
                Padding = new Thickness(50, 0, 0, 0),
                TextColor = Color.Black,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.End,
                FontAttributes = FontAttributes.Bold,
                FontSize = 14
            };
            Grid.SetRow(amountLabel, 0);
            var amountCaption = new Span();
            // The caption binds to the translator so it follows language changes. The value span
            // binds to the row's own data.
            amountCaption.SetBinding(Span.TextProperty, new Binding("[HomeRecentAmount]", source: Translator.Instance));
            var amountValue = new Span();
            amountValue.SetBinding(Span.TextProperty, new Binding("Amount", stringFormat: "￥{0}"));
            var amountText = new FormattedString();
            amountText.Spans.Add(amountCaption);
            amountText.Spans.Add(amountValue);
            amountLabel.FormattedText = amountText;
            grid.Children.Add(amountLabel);

            var titleLabel = new Label
            {
                Padding = new Thickness(50, 0, 100, 0),
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = (Color)FindStaticResource("Gray-Black"),
                FontSize = 14
            };
            Grid.SetRow(titleLabel, 1);
            var titleCaption = new Span();
            titleCaption.SetBinding(Span.TextProperty, new Binding("[HomeRecentTitle]", source: Translator.Instance));
            var titleValue = new Span();
            titleValue.SetBinding(Span.TextProperty, new Binding("Title"));
            var titleText = new FormattedString();
            titleText.Spans.Add(titleCaption);
            titleText.Spans.Add(titleValue);
            titleLabel.FormattedText = titleText;
            grid.Children.Add(titleLabel);

            var sharesLabel = new Label
            {
                Padding = new Thickness(50, 0, 0, 0),
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = (Color)FindStaticResource("Gray-900"),
                FontSize = 14
            };
            Grid.SetRow(sharesLabel, 2);
            var sharesCaption = new Span();
            sharesCaption.SetBinding(Span.TextProperty, new Binding("[HomeRecentShares]", source: Translator.Instance));
            var sharesValue = new Span();
            // The converter is looked up once each time a row is created. If the key is found in
            // neither dictionary, the lookup throws.
            sharesValue.SetBinding(Span.TextProperty, new Binding("TargetMany", converter: (IValueConverter)FindStaticResource("TargetManyConverter")));
            var sharesText = new FormattedString();
            sharesText.Spans.Add(sharesCaption);
            sharesText.Spans.Add(sharesValue);
            sharesLabel.FormattedText = sharesText;
            grid.Children.Add(sharesLabel);

            return grid;
        });

        /// <summary>
        /// Resources on the page take precedence over application resources. The fallback indexer
        /// throws KeyNotFoundException when the key is absent there as well.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }

        public string RankText
        {
            get
            {
                // While the data is only estimated, the placeholder "--" is shown instead of the
                // rank.
                var text = "--";

                if (!GlobalMaster.IsEstimatedData)
                {
                    text = GlobalMaster.Rank.ToString();
                }

                return text;
            }
        }
		
		public string TargetProgressValue
        {
            get
            {
                // When there is no percentage, "0" is shown.
                var text = "0";
                if (GlobalMaster.BonusInfo.TargetPercent.HasValue)
                {
                    text = GlobalMaster.BonusInfo.TargetPercent.Value.ToString();
                }
                return text;
            }
        }

        public bool HasIbonusInfo
        {
            get
            {
                return GlobalMaster.IbonusInfo != null;
            }
        }


        private void Button_Clicked_1(object sender, System.EventArgs e)
        {
            // All four tab flags are set before the push so that MainTabPage opens with every tab
            // available. Index 0 selects the first tab.
            GlobalMaster.ShouldHomeTabShow = true;
            GlobalMaster.ShouldViewTabShow = true;
            GlobalMaster.ShouldCompareTabShow = true;
            GlobalMaster.ShouldMapTabShow = true;
            Navigation.PushAsync(new MainTabPage(0));
        }

        private void HomePage_SizeChanged(object sender, EventArgs e)
        {
            WidthAndHeightListenerProvider.ListenToDeviceChange(this.Width, this.Height);
        }

        private async void HomePageRadioButton_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (HomeCardListview.IsVisible)
            {
                // Each visible list starts off-screen to the left and slides in over 500 ms. When
                // both are visible they animate one after the other, not together.
                HomeCardListview.TranslationX = -1000;
                await HomeCardListview.TranslateTo(0, 0, 500, Easing.Linear);
            }

            if (HomeTableListview.IsVisible)
            {
                HomeTableListview.TranslationX = -1000;
                await HomeTableListview.TranslateTo(0, 0, 500, Easing.Linear);
            }
        }

        public long minimumAmountConvertor()
        {
            long total = 0;
            var items = new List<long>();
            // With no rewards the list is empty and the method returns 0. Otherwise it returns the
            // smallest amount.
            items = (List<long>)ViewModel.Rewards.Select(x => x.Amount).ToList();

            items.Sort((a, b) => a.CompareTo(b));

            if (items.Count > 0)
            {
                total = items[0];
            }

            return total;
        }

        public double maximumCheckConvertor(int ShareMax)
        {
            // Example with ShareMax = 10: 8.4 / 10 * 25 = 21. The result never goes below 8, and
            // it reaches that floor once ShareMax is above about 26. A ShareMax of 0 gives
            // infinity, which passes through unclamped.
            var maximumCheck = (8.4 / ShareMax) * 25;
            return maximumCheck < 8 ? 8 : maximumCheck;
        }

        public int targetRemaining(int TargetMany, int TargetCount)
        {
            // When TargetCount meets or passes TargetMany, the full TargetMany is returned, not 0.
            // For example, (10, 3) gives 7, and (10, 12) gives 10.
            var remaining = 0;
            if (TargetMany > TargetCount)
            {
                remaining = TargetMany - TargetCount;
            }
            else
            {
                remaining = TargetMany;
            }
            return remaining;
        }
        public double RecentValue(long RecentAmount)
        {
            // This maps the amount linearly onto 1 to 10 and caps it at 3000. For example, 1500
            // gives 1 + 9 * 0.5 = 5.5. Zero or negative amounts give 1 or less, because only the
            // top is clamped.
            return Math.Round(1 + 9 * Math.Min(1.0, RecentAmount / 3000.0), 2);
        }

        public double LastPlayedDateGreen(int TargetPercent)
        {
            // This is integer division, so the remainder is dropped before the value becomes
            // double. For example, 47 / 5 = 9. The result is capped at 20, which 100 reaches, and
            // negative input gives a negative result.
            var ValueGreen = TargetPercent/5;
            return ValueGreen > 20 ? 20 : ValueGreen;
        }

        public double LastPlayedDateRed(int TargetPercent)
        {
            // This mirrors LastPlayedDateGreen. For example, 47 gives 53 / 5 = 10. Inputs below 0
            // reach the cap of 20.
            var ValueRed = (100 - TargetPercent) / 5;
            return ValueRed > 20 ? 20 : ValueRed;
        }

        public double TotalProgress(int Value)
        { 
            var final = 0.0;
            if(Value > 40)
            {
                // From 41 to 99 this reduces to Value * 0.007 - 0.25. For example, 50 gives 0.10,
                // and any value of 100 or more gives -0.55. At 41 the result jumps from the other
                // branch's 0.463 down to 0.037, so the two branches do not join.
                final = 0.75 - (1.0 - (Value >= 100 ? 0.7 : Value * 0.007));
            }
            else
            {
                // Values of 40 and below count down from 0.75. For example, 40 gives 0.47. A
                // negative input pushes the result above 0.75.
                final = 0.75 - (Value * 0.007);
            }
           return final;
        }

        public string InfoConverter(long CurrenShare, long PreviousShare, bool IsPlayedFlag, long DiffShare = 0)
        {
            var HideValue = "--";
            var currentValue = CurrenShare.ToString();

            // The + sign depends only on DiffShare, so it can be added even when CurrenShare is
            // negative. A zero or negative DiffShare leaves the number as it is.
            if(DiffShare != 0)
            {
                if(DiffShare > 0)
                {
                    currentValue = "+" + currentValue;
                }
            }

            // For share types 3 and 9, and for a non-zero share that was not played, the result is
            // an empty string.
            if ((GlobalMaster.ShareType != 3) && (GlobalMaster.ShareType != 9))
            {
                if (!IsPlayedFlag && CurrenShare == 0)
                {
                    var shareText = currentValue + "玉";

                    // Here the colored range stops one character before the end, so the final 玉 is
                    // not included.
                    return StringUtils.GetColoredString(shareText, HideValue, 0, 0, shareText.Length - 1, 1);
                }
                else if (IsPlayedFlag && CurrenShare == 0)
                {
                    // The colored range ends at the first 玉, which covers only the leading "0".
                    var shareText = "0玉" + "(" + PreviousShare + "玉)" + "未回収";

                    return StringUtils.GetColoredString(shareText, HideValue, 0, 0, shareText.IndexOf("玉"), 1);
                }
                else if (IsPlayedFlag)
                {
                    if (PreviousShare < 0)
                    {
                        var shareText = currentValue + "玉(" + PreviousShare + "玉)";

                        return StringUtils.GetColoredString(shareText, HideValue, 0, 0, shareText.IndexOf("玉"), 1);
                    }
                    else
                    {
                        var shareText = currentValue + "玉(" + "+" + PreviousShare + "玉)";

                        return StringUtils.GetColoredString(shareText, HideValue, 0, 0, shareText.IndexOf("玉"), 1);
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// This follows the same branches as InfoConverter but returns only the bracketed previous
        /// share, with no coloring. The currentValue computed below is never part of the result.
        /// </summary>
        public string InfoConverter2(long CurrenShare, long PreviousShare, bool IsPlayedFlag, long DiffShare = 0)
        {
            var HideValue = "--";
            var currentValue = CurrenShare.ToString();

            if (DiffShare != 0)
            {
                if (DiffShare > 0)
                {
                    currentValue = "+" + currentValue;
                }
            }

            if ((GlobalMaster.ShareType != 3) && (GlobalMaster.ShareType != 9))
            {
                if (!IsPlayedFlag && CurrenShare == 0)
                {
                    return "";
                }
                else if (IsPlayedFlag && CurrenShare == 0)
                {
                    var shareText = " (" + PreviousShare + "玉)";

                    return shareText;
                }
                else if (IsPlayedFlag)
                {
                    if (PreviousShare < 0)
                    {
                        var shareText = " (" + PreviousShare + "玉)";

                        return shareText;
                    }
                    else
                    {
                        var shareText = " (" + PreviousShare + "玉)";

                        return shareText;
                    }
                }
            }

            return "";
        }
        /// <summary>
        /// Index 0 appends "+" and index 1 appends "-". Every other index returns the id unchanged.
        /// </summary>
        public string InfoConverter3(string HistoryImgId, int iteamIndex)
        {
            if (iteamIndex == 0)
            {
                return HistoryImgId + "+";
            }
            else if(iteamIndex == 1)
            {
                return HistoryImgId + "-";
            }
            else
            {
                return HistoryImgId;
            }
        }

        public string CheckExist(IbonusInfo ibonusInfo)
        {
            if (ibonusInfo != null)
                return "1";
            else
                return "0";
        }
    }
}
