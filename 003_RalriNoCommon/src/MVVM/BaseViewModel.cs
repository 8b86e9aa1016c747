using System;
using System.ComponentModel;

/// <summary>
///  * Implements INotifyPropertyChanged.
///  * Uses DesignTimeHelper to tell design time from run time
/// </summary>
namespace RalriNo.Common.MVVM
{
    [System.CLSCompliant(true)]
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Handlers are kept in this field so RaisePropertyChanged can invoke them directly.
        /// </summary>
        private PropertyChangedEventHandler _notifyPropertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _notifyPropertyChanged = (PropertyChangedEventHandler)Delegate.Combine(_notifyPropertyChanged, value); }
            remove { _notifyPropertyChanged = (PropertyChangedEventHandler)Delegate.Remove(_notifyPropertyChanged, value); }
        }

        /// <summary>
        /// This is a simple helper method that is used for raising property changed events.
        /// It only raises the event if the <see cref="_notifyPropertyChanged"/> is not null.
        /// </summary>
        /// <param name="propertyName">The name of the property that is changing or has changed.</param>
        protected void RaisePropertyChanged(string propertyName)
        {
            // With no subscribers, no event args are created.
            if (_notifyPropertyChanged != null)
                _notifyPropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        private Exception error;
        /// <summary>
        /// HasError follows Error: any non-null error sets it true and null sets it false. Its
        /// change is raised after the Error change.
        /// </summary>
        public Exception Error { get { return error; } protected set { if (error != value) { error = value; RaisePropertyChanged("Error"); HasError = (value != null); } } }
        
        private bool hasChanges = false;
        public bool HasChanges { get { return hasChanges; } protected set { if (hasChanges != value) { hasChanges = value; RaisePropertyChanged("HasChanges"); } } }
        
        private bool hasError = false;
        public bool HasError { get { return hasError; } protected set { if (hasError != value) { hasError = value; RaisePropertyChanged("HasError"); } } }
        
        private bool isBusy = false;
        public bool IsBusy { get { return isBusy; } protected set { if (isBusy != value) { isBusy = value; RaisePropertyChanged("IsBusy"); } } }

        /// <summary>
        /// Does nothing here; derived view models may override it.
        /// </summary>
        public virtual void UpdateIsBusy() { }

        /// <summary>
        /// False inside a design tool, so derived classes can skip run-time-only work there.
        /// </summary>
        protected bool IsRuntime { get { return DesignTimeHelper.IsRuntime; } }
    }
}
