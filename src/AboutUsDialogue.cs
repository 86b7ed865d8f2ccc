/*
 * A view controller for the about window that hides the window's zoom button as it appears and
 * closes itself through the controller stored in Presentor.
 */
namespace TelteVik
{
    using Foundation;
    using System;
    using System.CodeDom.Compiler;
    using AppKit;

    [Register("AboutUsDialogue")]
    public class AboutUsDialogue : NSViewController
    {
        AppKit.NSViewController _presentor;

        public NSViewController Presentor
        {
            get { return this._presentor; }
            set{this._presentor = value; }
        }

        public AboutUsDialogue(IntPtr handle) : base(handle)
        {
        }

        public override void ViewWillAppear()
        {
            base.ViewWillAppear();

            try
            {
                // Any exception here, for example when the view has no window, is swallowed so the
                // dialog still appears.
                this.View.Window.StandardWindowButton(NSWindowButton.ZoomButton).Hidden = true;
            }
            catch
            {
            }
        }

        public override void ViewWillDisappear()
        {
            base.ViewWillDisappear();
        }


        [Action("clostBtn:")]
        private void clostBtn(NSObject sender)
        { 
            // Presentor must be assigned by whoever presents this dialog; if it is null the click
            // throws.
            Presentor.DismissViewController(this);
        }

        void ReleaseDesignerOutlets()
        {
        }
    }
}
