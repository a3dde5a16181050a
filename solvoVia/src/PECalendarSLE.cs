using System;
using System.Globalization;
using System.Windows.Forms;

namespace solvoVia
{
    public class PECalendarSLE : System.Windows.Forms.NumericUpDown
    {
public PECalendarSLE()  {
 
     }
 
       protected Calendar oOwner ;



 /// <summary>
 /// The owning calendar must be supplied; with the parameterless constructor oOwner stays null and
 /// Enter or Tab would throw.
 /// </summary>
 public PECalendarSLE(Calendar Owner )  {
  oOwner = Owner ;
     }
 
       protected override void OnKeyPress(KeyPressEventArgs e)
        {
            var c = e.KeyChar ;
            // Enter applies the typed year through the owner and is marked handled so the base
            // spinner does not process it again.
            if (c  == '\r')
            {
                oOwner.handleYearSLE();
                e.Handled = true;
            }
            if (! e.Handled)   {
                base.OnKeyPress(e) ;
            }
        }
        /// <summary>
        /// Tab applies the year the same way, and focus then moves on from the calendar in the
        /// Tab's direction, as the form's own Tab would.
        /// </summary>
        protected override Boolean ProcessTabKey(Boolean forward) {
                   
 
            
            oOwner.handleYearSLE() ;
            return oOwner.FindForm().SelectNextControl(oOwner, forward, true, true, true);
        }
    }

}
