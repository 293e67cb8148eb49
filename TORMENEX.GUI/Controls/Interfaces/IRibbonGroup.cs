/*
 * Ribbon group contract that exposes its native control and accepts ribbon items.
 */
using System.Windows;

namespace TORMENEX.GUI.Controls.Interfaces
{
    public interface IRibbonGroup : IBaseControl
    {
        object NativeControl { get; }

        void AddRibbonItem(IRibbonItem ribbonItem);
    }
}
