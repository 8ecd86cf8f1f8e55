/*
 * Adds to the partial PublishPage class a static dependency resolver, taken from
 * DependencyResolver.Instance.
 */
using System.CodeDom.Compiler;
using System.Composition;
using System.Runtime.CompilerServices;
using System.Timers;
using Plugin.Fingerprint;
using RewardsApp.Controls;
using RewardsApp.Models;
using Syncfusion.ListView.XForms;
using Syncfusion.SfPicker.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace RewardsApp.Views.Bounty;

public partial class PublishPage : ContentPage
{
	/// <summary>
	/// Static and readonly, so it is read once when the type is initialized and every PublishPage
	/// instance shares that same reference.
	/// </summary>
	private static readonly IDependencyResolver resolver = DependencyResolver.Instance;
}
