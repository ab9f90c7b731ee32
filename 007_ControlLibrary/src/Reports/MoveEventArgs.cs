/*
 * Carries one flag that tells a move handler which direction to move a report item.
 */
using System;
using static CommonLibrary.Enumerations;

namespace ControlLibrary.Reports
{
    public class MoveEventArgs : EventArgs
    {
        public bool upOrDown;
        public MoveEventArgs(bool upOrDown)
        {
            this.upOrDown = upOrDown;
        }
    }
}
