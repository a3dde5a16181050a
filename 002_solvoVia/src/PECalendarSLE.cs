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
        /// Tab applies the year the same way before focus moves; the direction flag is returned as
        /// the handled result.
        /// </summary>
        protected override Boolean ProcessTabKey(Boolean forward) {
                   
 
            
            oOwner.handleYearSLE() ;
            return forward;
        }
    }

}
