/*
 * Builds an item template for the publish page in which each item shows one image that fills and
 * crops to its cell, bound to the item's ImageSource.
 */
using RewardsApp.Controls;
using RewardsApp.Models;
using RewardsApp.ViewModels;
using RewardsApp.ViewModels.Bounty;
using Syncfusion.SfPicker.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RewardsApp.Views.Bounty
{
    public partial class PublishPage : ContentPage
    {
        private DataTemplate CreateImageTemplate()
        {
            // The factory runs once per displayed item, so every item gets its own Image and Grid.
            return new DataTemplate(() =>
            {
                var image = new Image
                {
                    Aspect = Aspect.AspectFill
                };
                // The path is a plain string, so renaming the model's ImageSource property is not
                // caught at compile time.
                image.SetBinding(Image.SourceProperty, "ImageSource");

                var grid = new Grid();
                grid.Children.Add(image);
                return grid;
            });
        }
    }
}
