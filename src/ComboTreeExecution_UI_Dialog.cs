/*
 * Looks up the combo tree execution dialog's parts once on Awake: the BoxCollider on its own
 * object, kept as an input block, and the ComboTree_CompleteNow component on the child
 * CompleteNowPanel. Both are exposed as read-only properties.
 */
using UEN = UnityEngine;

public class ComboTreeExecution_UI_Dialog : UEN.MonoBehaviour
{
    //////////////////////////////////////////////////////////////////////////
    public UEN.BoxCollider InputBlock { get; private set; }
    public ComboTree_CompleteNow CompleteNow { get; private set; }
    //////////////////////////////////////////////////////////////////////////
    private void Awake()
    {
        InitUI();
    }
    //////////////////////////////////////////////////////////////////////////
    private void InitUI()
    {
        // 입력 막기
        InputBlock = GetComponent<UEN.BoxCollider>();

        // 즉시 완료
        UEN.GameObject CompleteNowPanel = transform.FindChild( "CompleteNowPanel" ).gameObject;
        CompleteNow = CompleteNowPanel.GetComponent<ComboTree_CompleteNow>();
    }
}
