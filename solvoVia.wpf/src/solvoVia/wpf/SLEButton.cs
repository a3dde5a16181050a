using System.Windows.Controls;
using System.Windows;

namespace solvoVia.wpf {
    /// <summary>
    /// This class just create the button which handles all the events for the calendar and other stuff.
    /// </summary>
    public class SLEButton : Button {

      protected rightSLE oJoinedSLE;
      protected uint nMessage;

      public uint Message{

        set {

          this.nMessage = value;

        }

        get {

          return this.nMessage;

        }

      }
      public SLEButton() : base() {}

      /// <summary>
      /// Constructor that joins the button to an SLE.
      /// </summary>
      public SLEButton(rightSLE oSLE) : base() {
          this.oJoinedSLE = oSLE;
          // 515 is the default message number kept for the joined SLE.
          this.nMessage = 515;
          this.Click += new RoutedEventHandler(SLEButtonClick);
      }

      /// <summary>
      /// Event for button click
      /// </summary>
      public void SLEButtonClick(object o, RoutedEventArgs e) {

          if (this.oJoinedSLE != null) {
              // Clicks do nothing while the joined field is read-only.
              if (!this.oJoinedSLE.ReadOnly) {

                  this.oJoinedSLE.HandleButton();      
                  
              } //if
          } //if
      } //sub

    }
}
