/*
 * Callback contract for popup events: a popup click and a cancel-button click.
 */
namespace IgaworksUnityAOS
{
    interface IgawLiveOpsPopupUnityEventListener
    {
        void onPopupClick();
        void onCancelPopupBtnClick();
    }
}
