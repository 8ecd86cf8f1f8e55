// Stand-in for Syncfusion's Syncfusion.Core.XForms library, written for the RewardsApp project;
// not Syncfusion's code.
using System.Runtime.CompilerServices;

// The list view stand-in builds its rows from the data source's internal shaping results.
[assembly: InternalsVisibleTo("Syncfusion.SfListView.XForms")]
