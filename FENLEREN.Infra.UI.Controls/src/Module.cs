/*
 * Static WinForms helpers for showing and clearing a validation error icon beside a control and
 * for switching the active keyboard layout. The error helpers share an ErrorProvider passed by
 * ref, created on the control's form when first needed and disposed and nulled on clear, so
 * callers keep one variable and pair the calls.
 */
using FENLEREN.Infra.Tiers;
using FENLEREN.Infra.UI.Messages;
using System.Reflection;
using System.Windows.Forms;

namespace FENLEREN.Infra.UI.Controls
{
    public class Module
    {
        private Module()
        {

        }

        public static void SetErrorProviderMessage(Control control, ref ErrorProvider errProvider, string message)
        {
            // A control not yet on a form gives null here, so nothing is shown and errProvider
            // stays as passed.
            Form form = control.FindForm();

            if (form != null)
            {
                if (errProvider == null)
                {
                    errProvider = new ErrorProvider(form);
                }

                if (control.RightToLeft == RightToLeft.Yes)
                    errProvider.SetIconAlignment(control, ErrorIconAlignment.MiddleLeft);
                else
                    errProvider.SetIconAlignment(control, ErrorIconAlignment.MiddleRight);
                
                errProvider.SetError(control, message);
            }
        }

        public static void ClearErrorProviderMessage(Control control, ref ErrorProvider errProvider)
        {
            if (errProvider != null)
            {
                // The empty message hides the icon before the provider is disposed.
                errProvider.SetError(control, "");
                errProvider.Dispose();
                // Resetting through ref lets the next SetErrorProviderMessage build a fresh
                // provider.
                errProvider = null;
            }
        }

        public static void SetKeyboardLanguage(KeyboardLanguages language)
        {
            string localLanguage;
            if (language == KeyboardLanguages.Farsi)
                localLanguage = "Farsi";
            else
                localLanguage = "US";

            // Installed layouts are searched only when the current layout name differs.
            if (InputLanguage.CurrentInputLanguage.LayoutName != localLanguage)
            {
                foreach (InputLanguage culture in InputLanguage.InstalledInputLanguages)
                {
                    // The first installed layout matching exactly wins; for Farsi, a "Persian"
                    // layout is accepted too. With no match the layout stays unchanged.
                    if (culture.LayoutName == localLanguage)
                    {
                        InputLanguage.CurrentInputLanguage = culture;
                        break;
                    }
                    else if (culture.LayoutName == "Persian")
                    {
                        if (localLanguage == "Farsi")
                        {
                            InputLanguage.CurrentInputLanguage = culture;
                            break;
                        }
                    }                    
                }
            }
        }  
    }
}
