/*
 * Filtering contract with search and cancel titles, the items to filter over and a FilterChanged
 * event. IsEmptyFilter is nullable, so it has three states.
 */
using static TORMENEX.GUI.Localizator;
using System.Collections;

namespace TORMENEX.GUI.Controls.Interfaces
{
    public interface IFilterable
    {
        Object SearchFilterTitle { get; set; }
        Object SearchFilterCancelTitle { get; set; }

        IEnumerable FilterItemsSource { get; set; }
        bool? IsEmptyFilter { get; set; }

        event FilterChangedHandler FilterChanged;
    }
}
