/*
 * Label that also accepts a write-only TimeSpan value.
 */
using System;

namespace TORMENEX.GUI.Controls.Interfaces
{
    public interface IDurationLabel : ILabel, IBaseControl
    {
        TimeSpan TimeSpan { set; }
    }
}
