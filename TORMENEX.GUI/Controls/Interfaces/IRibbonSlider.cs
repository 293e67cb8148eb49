/*
 * Ribbon slider with a localized title, a value range and an event raised with each new value.
 */
using System;

namespace TORMENEX.GUI.Controls.Interfaces
{
    public interface IRibbonSlider : IRibbonItem
    {
        Localizator.Object Title { set; }
        double MinValue { get; set; }
        double MaxValue { get; set; }
        double Value { get; set; }

        event Action<double> ValueChanged;
    }
}
