/*
 * Combo box contract covering editing, hint, text, selection and item source, plus VoidText and a
 * flag for showing it. Object here is Localizator.Object, brought in by the static using.
 */
using static TORMENEX.GUI.Localizator;
using System.Collections;

namespace TORMENEX.GUI.Controls.Interfaces
{
    public interface IComboBox : IBaseControl
    {        
        bool IsEditable { get; set; }
        Object HintText { set; }
        string Text { get; set; }
        object SelectedItem { get; }
        object SelectedIndex { get; set; }

        IEnumerable ItemsSource { get; set; }

        string VoidText { get; set; }
        bool IsVisibleVoidText { get; set; }
    }
}
