/*
 * Base for view models that raise property-change notifications and keep a dirty flag: any
 * property raised through RaisePropertyChanged, other than IsChanged itself, sets IsChanged to
 * true. Two lock flags separately suppress the dirty marking and the PropertyChanged event, and
 * AfterPropertyChanged gives subclasses a hook on every raise.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using TORMENEX.Common;

namespace TORMENEX.GUI.Abstract
{
    /// <summary>
    /// Base of the view models: every raised property marks the model changed, unless
    /// LockIsChangedPropertyModifyingAndEventRaisingForIt is set.
    /// </summary>
    public class ViewModel : IViewModel
    {
        public const string IsChangedPropertyName = "IsChanged";

        public event PropertyChangedEventHandler PropertyChanged;

        public string ID { get; protected set; }

        public bool IsChanged
        {
            get { return isChanged; }
            set
            {
                // While the lock is set, every write is dropped, clearing to false included, so a
                // model filled under the lock stays unchanged.
                if (isChanged != value && !LockIsChangedPropertyModifyingAndEventRaisingForIt)
                {
                    isChanged = value;
                    RaisePropertyChanged(IsChangedPropertyName);
                }
            }
        }

        public bool IsLoading { get; private set; }

        public bool LockIsChangedPropertyModifyingAndEventRaisingForIt { get; set; }

        public bool LockNotifyPropertyChanged { get; set; }

        public ViewModel()
        {
            ID = ObjectID.GenerateNewID();
        }

        public void SetIsLoading(bool isLoading)
        {
            IsLoading = isLoading;
            RaisePropertyChanged("IsLoading");
        }

        public static bool IsChangedProperty(string propertyName)
        {
            return propertyName == IsChangedPropertyName;
        }

        /// <summary>
        /// OnPropertyChanged and NotifyPropertyChanged are other names of this one method.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            // Skipping IsChanged stops the IsChanged setter, which raises its own name, from
            // setting itself again.
            if (!IsChangedProperty(propertyName))
                IsChanged = true;

            var args = new PropertyChangedEventArgs(propertyName);
            if (!LockNotifyPropertyChanged && PropertyChanged != null)
                PropertyChanged(this, args);

            // Runs even when LockNotifyPropertyChanged has held back the event, so subclasses
            // still see each change.
            AfterPropertyChanged(args);
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            RaisePropertyChanged(propertyName);
        }

        protected void NotifyPropertyChanged(string propertyName)
        {
            RaisePropertyChanged(propertyName);
        }

        protected virtual void AfterPropertyChanged(PropertyChangedEventArgs args)
        {
        }

        private bool isChanged;
    }
}
