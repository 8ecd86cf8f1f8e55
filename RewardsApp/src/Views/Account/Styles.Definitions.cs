/*
 * Fills this dictionary in code with colors, icon glyph strings and styles for pages, labels,
 * entries, Syncfusion buttons, borders and gradient views. Font families are looked up while the
 * styles are built, so those keys must already exist here or in application resources.
 */
namespace RewardsApp.Views.Account
{
    using RewardsApp.Controls;
    using Syncfusion.XForms.Graphics;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    public partial class Styles : ResourceDictionary
    {
        /// <summary>
        /// Keys registered before a style is built resolve locally in GetStaticResource; later keys
        /// fall back to application resources.
        /// </summary>
        private void InitializeComponent()
        {
            var entryPlaceholderColor = Color.FromRgba(255, 255, 255, 160);

            var borderBackgroundColor = Color.FromRgba(255, 255, 255, 32);

            var gradientStartColor = Color.FromRgba(1, 46, 139, 255);
            var gradientEndColor = Color.FromRgba(63, 0, 65, 255);

            var gradientStart = Color.FromRgba(113, 61, 116, 255);
            var gradientEnd = Color.FromRgba(34, 30, 96, 255);

            var twitterBlue = Color.FromRgba(85, 172, 238, 255);
            // ReSharper disable once InconsistentNaming
            var Red = Color.FromRgba(220, 78, 65, 255);
            var facebookBlue = Color.FromRgba(66, 103, 178, 255);
            var lightGreen = Color.FromRgba(53, 198, 89, 255);

            var facebookLogin = Color.FromRgba(59, 89, 152, 255);

            var dropDownButtonIcon = "\uE70B";
            var avatarIcon = "\uE723";
            var faceBook = "\uE70F";
            var google = "\uE74D";
            var twitter = "\uE749";

            Add("EntryPlaceholderColor", entryPlaceholderColor);
            Add("BorderBackgroundColor", borderBackgroundColor);
            Add("GradientStartColor", gradientStartColor);
            Add("GradientEndColor", gradientEndColor);
            Add("GradientStart", gradientStart);
            Add("GradientEnd", gradientEnd);
            Add("TwitterBlue", twitterBlue);
            Add("Red", Red);
            Add("FacebookBlue", facebookBlue);
            Add("LightGreen", lightGreen);
            Add("FacebookLogin", facebookLogin);
            Add("DropDownButtonIcon", dropDownButtonIcon);
            Add("AvatarIcon", avatarIcon);
            Add("FaceBook", faceBook);
            Add("Google", google);
            Add("Twitter", twitter);

            // Create our common ContentPage style
            var contentPageStyle = new Style(typeof(ContentPage))
            {
                Setters =
                                       {
                                           new Setter
                                           {
                                               Property = Page.BackgroundImageSourceProperty,
                                               Value = new OnPlatform<ImageSource>
                                               {
                                                    Android = new ImageSourceConverter().ConvertFromInvariantString("LoginBackground.png") as ImageSource,
                                                    WinPhone = new ImageSourceConverter().ConvertFromInvariantString("LoginBackground.png") as ImageSource,
                                               }
                                           }
                                       }
            };
            Add("ContentPageStyle", contentPageStyle);

            var whiteLabelTextColorSetter = new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("Gray-White") };

            var labelStyle = new Style(typeof(Label))
            {
                Setters =
                {
                    whiteLabelTextColorSetter,
                    new Setter { Property = Label.FontSizeProperty, Value = Font.SystemFontOfSize(14d).FontSize },
                    new Setter { Property = Label.LineHeightProperty, Value = 1.25d },
                }
            };

            Add("LabelStyle", labelStyle);

            // Create our Entry Style
            var entryStyle = new Style(typeof(BorderlessEntry))
            {
                Setters =
                {
                    new Setter { Property = Entry.PlaceholderColorProperty, Value = entryPlaceholderColor },
                    new Setter { Property = Entry.BackgroundColorProperty, Value = Color.Transparent},
                    new Setter { Property = Entry.TextColorProperty, Value = new DynamicResource("Gray-White")},
                    new Setter {Property = Entry.FontSizeProperty, Value = Font.SystemFontOfSize(16).FontSize},
                    new Setter { Property = Entry.MarginProperty, Value = new Thickness(15, 0) },
                    new Setter {Property = Entry.HeightRequestProperty, Value = 40d},
                    new Setter { Property = Entry.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand },
                    new Setter { Property = Entry.ReturnTypeProperty, Value = ReturnType.Done }
                }
            };

            Add("EntryStyle", entryStyle);

            var primaryColorStop = new SfGradientStop { Offset = 0 };
            ((IDynamicResourceHandler)primaryColorStop).SetDynamicResource(SfGradientStop.ColorProperty, "PrimaryColor");
            var primaryGradientStop = new SfGradientStop { Offset = 1 };
            ((IDynamicResourceHandler)primaryGradientStop).SetDynamicResource(SfGradientStop.ColorProperty, "PrimaryGradient");

            // Create our button style
            var sfButtonStyle = new Style(typeof(Syncfusion.XForms.Buttons.SfButton))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Syncfusion.XForms.Buttons.SfButton.BackgroundGradientProperty,
                        Value = new SfLinearGradientBrush
                        {
                            GradientStops = { primaryColorStop, primaryGradientStop }
                        }
                    },
                    new Setter
                    {
                        Property = Syncfusion.XForms.Buttons.SfButton.TextColorProperty,
                        Value = new DynamicResource("Gray-White")
                    },
                    new Setter
                    {
                        Property = Syncfusion.XForms.Buttons.SfButton.FontFamilyProperty,
                        Value = GetStaticResource("Montserrat-SemiBold")
                    },
                    new Setter {Property = Syncfusion.XForms.Buttons.SfButton.BorderWidthProperty, Value = 0d},
                    new Setter { Property = Syncfusion.XForms.Buttons.SfButton.FontSizeProperty, Value = Font.SystemFontOfSize(16).FontSize},
                    new Setter {Property = Syncfusion.XForms.Buttons.SfButton.HeightRequestProperty, Value = 40d},
                    new Setter {Property = Syncfusion.XForms.Border.SfBorder.CornerRadiusProperty, Value = new Thickness(4)},
                    new Setter {Property = Syncfusion.XForms.Buttons.SfButton.VerticalTextAlignmentProperty, Value = TextAlignment.Center}
                }
            };
            Add("SfButtonStyle", sfButtonStyle);


            // Create our flat button style
            var sfFlatButtonStyle = new Style(typeof(Syncfusion.XForms.Buttons.SfButton))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Syncfusion.XForms.Buttons.SfButton.BackgroundColorProperty,
                        Value = GetStaticResource("Green")
                    },
                     new Setter
                    {
                        Property = Syncfusion.XForms.Buttons.SfButton.TextColorProperty,
                        Value = new DynamicResource("Gray-White")
                    },
                    new Setter
                    {
                        Property = Syncfusion.XForms.Buttons.SfButton.FontFamilyProperty,
                        Value = GetStaticResource("Montserrat-SemiBold")
                    },
                    new Setter { Property = Syncfusion.XForms.Buttons.SfButton.FontSizeProperty, Value = Font.SystemFontOfSize(14).FontSize},
                    new Setter {Property = Syncfusion.XForms.Buttons.SfButton.VerticalTextAlignmentProperty, Value = TextAlignment.Center}
                }
            };
            Add("SfFlatButtonStyle", sfFlatButtonStyle);
            var sfBorderStyle = new Style(typeof(Syncfusion.XForms.Border.SfBorder))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Syncfusion.XForms.Border.SfBorder.BackgroundColorProperty,
                        Value = borderBackgroundColor
                    },
                    new Setter
                    {
                        Property = Syncfusion.XForms.Border.SfBorder.BorderColorProperty,
                        Value = Color.Transparent
                    },
                    new Setter
                    {
                        Property = Syncfusion.XForms.Border.SfBorder.CornerRadiusProperty,
                        Value = new Thickness(20)
                    },
                    new Setter
                    {
                        Property = Syncfusion.XForms.Border.SfBorder.BorderWidthProperty,
                        Value = 1d
                    }
                }
            };
            Add("SfBorderStyle", sfBorderStyle);
            // Create our SfGradientViewStyle style
            var sfGradientViewStyle = new Style(typeof(SfGradientView))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = SfGradientView.OpacityProperty,
                        Value = 0.82
                    },
                    new Setter
                    {
                        Property = Xamarin.Forms.View.VerticalOptionsProperty,
                        Value = LayoutOptions.FillAndExpand
                    },
                    new Setter
                    {
                        Property = Xamarin.Forms.View.HorizontalOptionsProperty,
                        Value = LayoutOptions.FillAndExpand
                    },
                    new Setter
                    {
                        Property = SfGradientView.BackgroundBrushProperty,
                        Value = new SfLinearGradientBrush
                        {
                            StartPoint = (Point)new PointTypeConverter().ConvertFromInvariantString("0,0"),
                            EndPoint = (Point)new PointTypeConverter().ConvertFromInvariantString("1,1"),
                            GradientStops =
                            {
                                new SfGradientStop{Color = gradientEndColor, Offset=0},
                                new SfGradientStop{Color = gradientStartColor, Offset=1}
                            }
                        }
                    }
                }
            };
            Add("SfGradientViewStyle", sfGradientViewStyle);

            var sfGradientStyle = new Style(typeof(SfGradientView))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = SfGradientView.OpacityProperty,
                        Value = 1d
                    },
                    new Setter
                    {
                        Property = Xamarin.Forms.View.VerticalOptionsProperty,
                        Value = LayoutOptions.FillAndExpand
                    },
                    new Setter
                    {
                        Property = Xamarin.Forms.View.HorizontalOptionsProperty,
                        Value = LayoutOptions.FillAndExpand
                    },
                    new Setter
                    {
                        Property = SfGradientView.BackgroundBrushProperty,
                        Value = new SfLinearGradientBrush
                        {
                            StartPoint = (Point)new PointTypeConverter().ConvertFromInvariantString("0,0"),
                            EndPoint = (Point)new PointTypeConverter().ConvertFromInvariantString("1,1"),
                            GradientStops =
                            {
                                new SfGradientStop{Color = gradientStart, Offset=0},
                                new SfGradientStop{Color = gradientEnd, Offset=1}
                            }
                        }
                    }
                }
            };
            Add("SfGradientStyle", sfGradientStyle);


            var headerLabelStyle = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = GetStaticResource("Montserrat-Bold") },
                    new Setter { Property = Label.FontSizeProperty, Value = Font.SystemFontOfSize(14).FontSize },
                    new Setter { Property = Label.LineHeightProperty, Value = 1.5d},
                    new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("Gray-900")}
                }
            };
            Add("HeaderLabelStyle", headerLabelStyle);

            var formBorderStyle = new Style(typeof(Syncfusion.XForms.Border.SfBorder))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Syncfusion.XForms.Border.SfBorder.BorderColorProperty,
                        Value = new DynamicResource("Gray-300")
                    },
                    new Setter
                    {
                        Property = Syncfusion.XForms.Border.SfBorder.CornerRadiusProperty,
                        Value = new Thickness(4)
                    },
                    new Setter {Property = Layout.PaddingProperty, Value = new Thickness(12, 8)},
                    new Setter {Property = Xamarin.Forms.View.MarginProperty, Value = new Thickness(0, 8)},
                    new Setter
                    {
                        Property = Syncfusion.XForms.Border.SfBorder.BackgroundColorProperty,
                        Value = new DynamicResource("Gray-White")
                    }
                }
            };
            Add("FormBorderStyle", formBorderStyle);

            var businessFormBorderStyle = new Style(typeof(Syncfusion.XForms.Border.SfBorder))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Syncfusion.XForms.Border.SfBorder.BorderColorProperty,
                        Value = new DynamicResource("Gray-300")
                    },
                    new Setter
                    {
                        Property = Syncfusion.XForms.Border.SfBorder.CornerRadiusProperty,
                        Value = new Thickness(4)
                    },
                    new Setter {Property = Syncfusion.XForms.Border.SfBorder.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand},
                    new Setter
                    {
                        Property = Syncfusion.XForms.Border.SfBorder.BackgroundColorProperty,
                        Value = new DynamicResource("Gray-White")
                    }
                }
            };
            Add("BusinessFormBorderStyle", businessFormBorderStyle);

            var entryTextStyle = new Style(typeof(BorderlessEntry))
            {
                Setters =
                {
                    new Setter { Property = Entry.FontFamilyProperty, Value = GetStaticResource("Montserrat-Regular") },
                    new Setter {Property = Entry.FontSizeProperty, Value = Font.SystemFontOfSize(16).FontSize},
                    new Setter { Property = Entry.TextColorProperty, Value = new DynamicResource("Gray-900")},
                    new Setter { Property = Entry.PlaceholderColorProperty, Value = new DynamicResource("Gray-700")}
                }
            };
            Add("EntryTextStyle", entryTextStyle);

            // Create our DatePicker Style
            var datePickerStyle = new Style(typeof(DatePicker))
            {
                Setters =
                {
                    new Setter { Property = DatePicker.FontFamilyProperty, Value = GetStaticResource("Montserrat-Regular") },
                    new Setter {Property = DatePicker.FontSizeProperty, Value = Font.SystemFontOfSize(16).FontSize},
                    new Setter { Property = DatePicker.TextColorProperty, Value = new DynamicResource("Gray-700")}
                }
            };
            Add("DatePickerStyle", datePickerStyle);

            var entryTextBoxStyle = new Style(typeof(BorderlessEntry))
            {
                Setters =
                {
                    new Setter { Property = Entry.FontFamilyProperty, Value = GetStaticResource("Montserrat-Regular") },
                    new Setter {Property = Entry.FontSizeProperty, Value = Font.SystemFontOfSize(16).FontSize},
                    new Setter { Property = Entry.TextColorProperty, Value = new DynamicResource("Gray-900")},
                    new Setter { Property = Entry.PlaceholderColorProperty, Value = new DynamicResource("Gray-700")},
                    new Setter { Property = Xamarin.Forms.View.MarginProperty, Value = new Thickness(12, 0)},
                    new Setter {Property = Xamarin.Forms.VisualElement.HeightRequestProperty, Value = 40d}
                }
            };
            Add("EntryTextBoxStyle", entryTextBoxStyle);

            // Create our social icon button style
            var socialIconButtonStyle = new Style(typeof(Syncfusion.XForms.Buttons.SfButton))
            {
                Setters =
                {
                    new Setter {Property = Syncfusion.XForms.Buttons.SfButton.FontSizeProperty, Value = 18d},
                    new Setter {Property = Syncfusion.XForms.Border.SfBorder.CornerRadiusProperty, Value = new Thickness(22)},
                    new Setter {Property = Xamarin.Forms.View.VerticalOptionsProperty, Value = LayoutOptions.Center},
                    new Setter {Property = Xamarin.Forms.View.HorizontalOptionsProperty, Value = LayoutOptions.Center},
                    new Setter
                    {
                        Property = Syncfusion.XForms.Buttons.SfButton.VerticalTextAlignmentProperty,
                        Value = TextAlignment.Center
                    },
                    new Setter {Property = Syncfusion.XForms.Buttons.SfButton.HorizontalTextAlignmentProperty, Value = TextAlignment.Center},
                    new Setter {Property = Syncfusion.XForms.Buttons.SfButton.FontFamilyProperty, Value = GetStaticResource("FontIcons")},
                    new Setter {Property = Syncfusion.XForms.Buttons.SfButton.TextColorProperty, Value = new DynamicResource("Gray-White")}

                }
            };
            Add("SocialIconButtonStyle", socialIconButtonStyle);
        }

        private object GetStaticResource(string key)
        {
            // A key added earlier in InitializeComponent wins over an application resource of the
            // same name.
            if (TryGetValue(key, out var value))
            {
                return value;
            }

            // Throws KeyNotFoundException when neither dictionary holds the key.
            return Application.Current.Resources[key];
        }
    }
}
