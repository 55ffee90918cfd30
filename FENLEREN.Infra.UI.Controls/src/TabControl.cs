/*
 * A TabControl that can turn on Windows mirrored right-to-left layout: when Mirrored is true the
 * window is created with the WS_EX_LAYOUTRTL extended style.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FENLEREN.Infra.UI.Controls
{
    [ToolboxBitmap(typeof(System.Windows.Forms.TabControl))]
    public class TabControl : System.Windows.Forms.TabControl
    {
        #region Properties

        private bool _mirrored = false;
        /// <summary>
        /// Only a real change of the value raises the right-to-left change notification.
        /// </summary>
        public bool Mirrored
        {
            get
            {
                return _mirrored;
            }
            set
            {
                if (_mirrored != value)
                {
                    _mirrored = value;
                    base.OnRightToLeftChanged(EventArgs.Empty);
                }
            }
        }

        #endregion

        private const int WS_EX_LAYOUTRTL = 0x00400000;

        /// <summary>
        /// Read when the window handle is created, so the mirroring flag applies to the window from
        /// creation.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                if (Mirrored)
                    cp.ExStyle |= WS_EX_LAYOUTRTL;
                return cp;
            }
        }
    }
}
