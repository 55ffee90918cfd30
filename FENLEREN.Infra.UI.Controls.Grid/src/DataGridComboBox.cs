using System;

namespace FENLEREN.Infra.UI.Controls.Grid
{
    /// <summary>
    /// Hosted editor for grid cells. It is hidden until a cell is edited, and it reports edits to
    /// its column.
    /// </summary>
    internal class DataGridComboBox : FENLEREN.Infra.UI.Controls.ComboBox
    {
        private const int WM_KEYUP = 0x101;
        private const int VK_TAB = (int)System.Windows.Forms.Keys.Tab;
        protected FENLEREN.Infra.UI.Controls.Grid.DataGridComboBoxColumn column;
        public bool EscapeFlag = false;
        public bool EditStarted = false;
        public bool ValueChanged = false;


        public DataGridComboBox(DataGridComboBoxColumn column)
        {
            this.column = column;
            Visible = false;
            PromptProvider.MandatorySign = false;
        }


        protected override void OnClick(EventArgs e)
        {
            EditStarted = true;
            base.OnClick(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
           
            // While hidden, text changes neither mark an edit nor raise TextChanged to
            // subscribers.
            if (Visible)
            {
                EditStarted = true;
                this.ValueChanged = true;
                ((System.Windows.Forms.IDataGridColumnStyleEditingNotificationService)this.column).ColumnStartedEditing(this);
                base.OnTextChanged(e);
            }
        }

       

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            // As with text changes, selection changes are ignored and not raised while the editor
            // is hidden.
            if (Visible)
            {
                EditStarted = true;
                this.ValueChanged = true;
                ((System.Windows.Forms.IDataGridColumnStyleEditingNotificationService)this.column).ColumnStartedEditing(this);
                base.OnSelectedIndexChanged(e);
            }
        }      
        
        protected override bool ProcessKeyMessage(ref System.Windows.Forms.Message m)
        {
           
            switch ((System.Windows.Forms.Keys)(int)m.WParam)
            {

                // Escape is consumed and only recorded; the flag is read by the column.
                case System.Windows.Forms.Keys.Escape:
                    EscapeFlag = true;
                    return true;
            }

            // While the list is open its keys are its own: the grid does not preview them.
            if (DroppedDown)
                return ProcessKeyEventArgs(ref m);
            return base.ProcessKeyMessage(ref m);
        }
        
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message m, System.Windows.Forms.Keys keyData)
        {
            // change to suit your key modifier of choice
            switch (keyData)
            {
                // Alt+Down switches to the typeable DropDown style before toggling the list.
                case System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.Down:    // Toggle on alt+down
                    DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
                    DroppedDown = !DroppedDown;
                    EditStarted = true;
                    return true;
                case System.Windows.Forms.Keys.Return:
                    // With the list open, returning false without calling base keeps the grid from
                    // handling Enter, so the key reaches the open list.
                    if (DroppedDown)
                    {
                        return false;
                    }
                    break;
                case System.Windows.Forms.Keys.F2:
                    // F2 toggles edit mode. Entering switches to the typeable DropDown style and puts
                    // the caret at the end of the text. Leaving selects all text, closes the list and
                    // returns to DropDownList, which does not accept typing.
                    EditStarted = !EditStarted;

                    if (EditStarted)
                    {
                        DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
                        SelectionStart = this.Text.Length;
                    }
                    else
                    {
                        SelectAll();
                        DroppedDown = false;
                        DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                    }
                    return true;
                default:
                    // Modifiers are stripped first, so Shift+Up is handled the same as Up.
                    switch (keyData & ~(System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Alt))
                    {
                        case System.Windows.Forms.Keys.Up:      // * Use shift key as modifier to extend cell selection
                        case System.Windows.Forms.Keys.Down:
                        case System.Windows.Forms.Keys.Home:
                        case System.Windows.Forms.Keys.End:     // Let the parent have the navigation keys
                        case System.Windows.Forms.Keys.PageUp:
                        case System.Windows.Forms.Keys.PageDown:
                            // Before editing starts, navigation keys go through the key-message
                            // path. Once editing has started they fall through to the base
                            // command-key handling.
                            if (!EditStarted)
                                return base.ProcessKeyMessage(ref m);
                            break;
                        default:
                            // Before editing starts any other key switches to DropDownList, so typed
                            // text cannot be entered until Alt+Down or F2.
                            if (!EditStarted)
                                DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                            break;
                    }
                    break;
            }
            return base.ProcessCmdKey(ref m, keyData);
        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {

            // The key-up of Tab is dropped. All other messages pass to the base control.
            if (m.Msg == WM_KEYUP)
            {
                if ((int)m.WParam == VK_TAB)
                    return;
            }

            base.WndProc(ref m);

        }
    }
}
