/*
 * Carries the button behind a click notification, plus a Cancel flag a handler can set to ask the
 * raiser to stop. The parameterless and one-argument constructors chain to the full one with a
 * null button and Cancel false.
 */
using System;
using System.Windows.Forms;

namespace FENLEREN.Infra.UI.Controls
{
    public class ButtonClickEventArgs: EventArgs
    {
        private Button _Button;
        private bool _Cancel;

        public ButtonClickEventArgs():this(null, false)
        {

        }
        
        public ButtonClickEventArgs(Button button):this(button, false)
        {

        }
        
        public ButtonClickEventArgs(Button button, bool cancel)
        {
            _Button = button;
            _Cancel = cancel;
        }

        public Button Button
        {
            get
            {
                return _Button;
            }
            set
            {
                _Button = value;
            }
        }

        public bool Cancel
        {
            get
            {
                return _Cancel;
            }
            set
            {
                _Cancel = value;
            }
        }
    }
}
