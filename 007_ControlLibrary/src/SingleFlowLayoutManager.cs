/*
 * Places the children of a container one under another at a shared left margin, scaling the
 * vertical steps by the configured screen height ratio. Children are visited in collection order.
 * Each one is moved to the current top, and then the running top advances, so the order in which
 * controls were added sets their order on screen. Widths are kept. Only the three validated input
 * types also get their height set to their label height.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CommonLibrary;

namespace ControlLibrary
{
    /// <summary>
    /// This class should be used to arranage controls within a collection
    /// </summary>
    /// 
    internal class SingleFlowLayoutManager
    {
        private Control container;
        private int margin;

        public int Margin
        {
            get
            {
                return margin;
            }
            set
            {
                margin = value;
                // Changing the margin relays out at once, but the constructor does not, so callers
                // must run UpdateControlLayout themselves after adding controls.
                UpdateControlLayout();
            }
        }
        public SingleFlowLayoutManager(Control container, int margin)
        {
            this.container = container;
            this.margin = margin;
        }
        public void UpdateControlLayout()
        {
            // With a ratio of 1.5 the step is 36 and the first top is 8, since Convert.ToInt32
            // rounds 7.5 to the even 8.
            Int32 offset = Convert.ToInt32(24 * Configurations.screenHeightRatio);
            Int32 curTop = Convert.ToInt32(5 *Configurations.screenHeightRatio);
            

            // MonthCalendar children are left where they are and take up no vertical space in the
            // flow.
            foreach (Control ctrl in container.Controls)
            {

                //check the type
                if (!(ctrl is MonthCalendar))
                {
                    if (ctrl is ValidatedLabelTextBox)
                    {
                        //this is a customized control which the Label has 2 rows
                        ctrl.Bounds = new Rectangle(Margin, curTop, ctrl.Width, (ctrl as ValidatedLabelTextBox).LabelHeight);
                        // Adds the gap between LabelHeight and the height the control has after
                        // the Bounds assignment, plus one scaled pixel, truncated by the cast;
                        // when the heights match and the ratio is 1.5 this adds 1, so the next
                        // control sits 37 lower.
                        curTop += (Int32)((ctrl as ValidatedLabelTextBox).LabelHeight - ctrl.Height + (1 * Configurations.screenHeightRatio));
                    }
                    else if (ctrl is ValidatedComboBox)
                    {
                        ctrl.Bounds = new Rectangle(Margin, curTop, ctrl.Width, (ctrl as ValidatedComboBox).LabelHeight);
                        curTop += (Int32)((ctrl as ValidatedComboBox).LabelHeight - ctrl.Height + (1 * Configurations.screenHeightRatio));
                    }
                    else if (ctrl is ValidatedIdentityTextBox)
                    {
                        //this is a customized control which the Label has 2 rows
                        ctrl.Bounds = new Rectangle(Margin, curTop, ctrl.Width, (ctrl as ValidatedIdentityTextBox).LabelHeight);
                        curTop += (Int32)((ctrl as ValidatedIdentityTextBox).LabelHeight - ctrl.Height + (1 * Configurations.screenHeightRatio));
                    }
                    else
                        ctrl.Bounds = new Rectangle(Margin, curTop, ctrl.Width, ctrl.Height);
                    curTop += offset;
                }
            }
        }
    }
}
