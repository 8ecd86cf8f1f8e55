/*
 * Lets XAML show localized text that switches language at run time. TranslateExtension turns a key
 * into a one-way binding on the indexer of the shared Translator, which reads the string from
 * Language.ResourceManager for the current Language.Culture. SetCulture changes that culture and
 * raises a notification that refreshes those bindings. It then asks each BaseViewModel subclass
 * the container can supply to re-raise its properties.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace RewardsApp.Resources
{
    [ContentProperty("Text")]
    [Preserve(AllMembers = true)]
    public class TranslateExtension : IMarkupExtension<BindingBase>
    {
        public TranslateExtension(string text)
        {
            Text = text;
        }
        public string Text { get; set; }
        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }

        public BindingBase ProvideValue(IServiceProvider serviceProvider)
        {
            // The path "[key]" targets the Translator indexer, so a missing key yields what
            // ResourceManager.GetString returns for it, which is null.
            Binding binding = new Binding()
            {
                Mode = BindingMode.OneWay,
                Path = $"[{Text}]",
                Source = Translator.Instance
            };
            return binding;
        }
    }

    [Preserve(AllMembers = true)]
    public class Translator : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// A single instance is created when the type loads, and the private constructor prevents
        /// any other, so every binding shares one source.
        /// </summary>
        static Translator translation = new Translator();

        private Translator()
        {
        }

        public static Translator Instance
        {
            get { return translation; }
        }

        public string this[string text]
        {
            get { return Language.ResourceManager.GetString(text, Language.Culture); }
        }
        public void SetCulture(CultureInfo language)
        {
            Thread.CurrentThread.CurrentUICulture = language;
            Language.Culture = language;
            // A null property name tells listeners that all properties changed, which is what
            // refreshes the indexer bindings.
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(null));

            // Refresh the text in (all) ViewModels (have to, because translation occurs in them, not in XAML)
            // (Please note that they should inherit from class BaseViewModel containing OnPropertyChanged())
            var viewModelTypes = System.Reflection.Assembly.GetExecutingAssembly().GetTypes()
                .Where(t => typeof(ViewModels.BaseViewModel).IsAssignableFrom(t) && typeof(ViewModels.BaseViewModel) != t);
            foreach (Type viewModelType in viewModelTypes)
            {
                // Any exception from resolving or notifying one type is discarded, so the
                // remaining view models still get refreshed.
                try
                {
                    (DependencyResolver.Instance.Container.GetExport(viewModelType) as ViewModels.BaseViewModel)?.OnPropertyChanged("");
                }
                catch (Exception)
                {
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }
}
