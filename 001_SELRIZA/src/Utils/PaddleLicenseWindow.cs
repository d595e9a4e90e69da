/*
 * Implements ILicenseWindow with Show and ShowDialog doing nothing, and never raises its
 * completion or error events, so no license window appears.
 */
using PaddleSDK.Licensing;
using PaddleSDK.Product;

namespace SELRIZA.Utils
{
    class PaddleLicenseWindow : ILicenseWindow
    {
        public PaddleProduct Product { get; set; }

        public event LicensingCompleteEventHandler LicensingCompleteEvent;
        public event LicensingErrorEventHandler LicensingErrorEvent;

        public void Show()
        {
        }

        public void ShowDialog()
        {
        }
    }
}
