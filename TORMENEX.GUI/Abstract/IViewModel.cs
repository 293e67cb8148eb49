using System.ComponentModel;

namespace TORMENEX.GUI.Abstract
{
    public interface IViewModel : INotifyPropertyChanged
    {
        string ID { get; }        

        bool IsChanged { get; set; }

        bool IsLoading { get; }

        /// <summary>
        /// When true, changes leave IsChanged alone and raise no notification for it.
        /// </summary>
        bool LockIsChangedPropertyModifyingAndEventRaisingForIt { get; set; }

        /// <summary>
        /// Выключает/Включает events of abstract interface INotifyPropertyChanged from ViewModel class 
        /// </summary>
        bool LockNotifyPropertyChanged { get; set; }
        /// <summary>
        /// IsLoading is read-only here, so it changes only through this method.
        /// </summary>
        void SetIsLoading(bool isLoading);
    }
}
