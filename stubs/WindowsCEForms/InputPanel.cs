/*
 * Stands in for Microsoft.WindowsCE.Forms.InputPanel, the Windows CE soft keyboard. This host has
 * no soft keyboard, so the panel is never up: Enabled stays false, Bounds is empty and
 * EnabledChanged is never raised.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace Microsoft.WindowsCE.Forms
{
    public class InputPanel : Component
    {
        public event EventHandler EnabledChanged;

        public bool Enabled
        {
            get { return false; }
        }

        public Rectangle Bounds
        {
            get { return Rectangle.Empty; }
        }
    }
}
