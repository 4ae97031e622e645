using System.ComponentModel;

namespace BriviNex.BaseLib.Presentation.Design.Utilities
{
    /// <summary>
    /// Tells an inline editor template that what it shows is to be computed again (its "Refresh" property changed).
    /// </summary>
    public class Refresher : INotifyPropertyChanged
    {
        /// <summary>
        /// Counts the refreshes; a binding to it is re-evaluated on each one.
        /// </summary>
        public int Refresh { get; private set; }

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Signals a refresh.
        /// </summary>
        public void RaiseRefresh()
        {
            Refresh++;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Refresh)));
        }
    }
}
