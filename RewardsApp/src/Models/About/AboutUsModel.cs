/*
 * Holds one staff entry for an about page: a name, a designation and an image string. Each setter
 * stores the value and then raises PropertyChanged with its own property name, so bound views
 * refresh.
 */
using System.ComponentModel;

namespace RewardsApp.Models.About
{
    [Xamarin.Forms.Internals.PreserveAttribute(AllMembers = true)]
    public class AboutUsModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private string employeeName;
        private string designation;
        private string image;
        public string EmployeeName
        {
            get { return employeeName; }
            set
            {
                employeeName = value;
                OnPropertyChanged("EmployeeName");
            }
        }
        public string Designation
        {
            get { return designation; }
            set
            {
                designation = value;
                OnPropertyChanged("Designation");
            }
        }
        public string Image
        {
            get { return image; }
            set
            {
                image = value;
                OnPropertyChanged("Image");
            }
        }
        /// <summary>
        /// Raises PropertyChanged only when a handler is attached. It fires on every assignment,
        /// even when the new value equals the old one.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
