/*
 * Ribbon control whose factory methods build named groups, panels and items, each with a localized
 * caption and, where it applies, a click or value callback; AddGroup attaches a group to the
 * ribbon. The slider factory also takes its range, a starting value and a callback for each change
 * of value.
 */
using System;

namespace TORMENEX.GUI.Controls.Interfaces
{
    public interface IRibbon : IBaseControl
    {
        void AddGroup(IRibbonGroup group);
        IRibbonGroup CreateGroup(string name);
        IRibbonGroupPanel CreateGroupPanel(string name);
        IRibbonButton CreateButton(string name, Localizator.Object title, EventHandler OnClick);
        IRibbonCheckBox CreateCheckBox(string name, Localizator.Object title, EventHandler OnClick);
        IRibbonRadioButton CreateRadioButton(string name, Localizator.Object title, string groupName, EventHandler OnClick);
        IRibbonComboBox CreateComboBox(string name, Localizator.Object hintText, bool isEditable);
        IRibbonDropDownButton CreateDropDownButton(string name, Localizator.Object title);
        IRibbonSlider CreateRibbonSlider(string name, Localizator.Object title, double min, double max, object value, Action<double> valueChanged);
    }
}
