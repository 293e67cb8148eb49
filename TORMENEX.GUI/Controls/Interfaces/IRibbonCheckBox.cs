namespace TORMENEX.GUI.Controls.Interfaces
{
    public interface IRibbonCheckBox : ICheckBox, IRibbonItem
    {
        /// <summary>
        /// Binds IsChecked both ways to the given path of the DataContext.
        /// </summary>
        void BindCheckedToPropertyFromDataContext(string path);
    }
}
