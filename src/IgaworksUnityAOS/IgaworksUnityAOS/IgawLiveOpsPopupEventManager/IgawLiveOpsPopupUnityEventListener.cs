/*
 * Declares the same popup click and cancel callbacks under a nested namespace.
 */
namespace IgaworksUnityAOS.IgaworksUnityAOS.IgawLiveOpsPopupEventManager
{
    interface IgawLiveOpsPopupUnityEventListener
    {
        void onPopupClick();
        void onCancelPopupBtnClick();
    }
}
