/*
 * Shows a continue-or-fail popup after a stage is lost. SetInfo picks a random message and looks
 * up the continue entry for the current stage's zone. It then shows either the free Ok button or
 * the cash button with its price, and starts a countdown coroutine. If the countdown reaches the
 * entry's popup time, the coroutine reports stage failure and hides the panel. OnClick_Rebirth
 * stops the countdown and revives the player, sending a continue message only when a cash cost
 * applies. m_CurTime is shared by the coroutine, the click handler and ReTimer, which resumes from
 * the elapsed time.
 */
using UnityEngine;
using System.Collections;
using DBDefine;

#region Panel_Rebirth

public class Panel_Rebirth : MonoBehaviour {
	#region Base

	private Transform thisTransform = null;
	private UILabel m_labelMsg = null;
	private UISprite m_spriteTime = null;
	private UILabel m_labelTime = null;
	private UIButton m_buttonOk = null;
	private UIButton m_buttonUseOk = null;
	private UILabel m_labelUseCash = null;
	private UILabel m_labelStrikeFirst = null;

	private int m_PerformanceNum = 0;
	private BattleContinueInfo m_ContinueInfo = null;
	private float m_CurTime = 0.0f;

	void Awake()
	{
		thisTransform = transform;

		// Title
		UILabel labelTitle = Helper.GetFindChildComponent<UILabel>( thisTransform, "Label_Title" );
		labelTitle.text = Helper.GetUIString( "Rebirth_Title" );

		// Message.
		m_labelMsg = Helper.GetFindChildComponent<UILabel>( thisTransform, "Label_Explain" );

		// Time
		m_spriteTime = Helper.GetFindChildComponent<UISprite>( thisTransform, "Sprite_Time" );
		m_labelTime = Helper.GetFindChildComponent<UILabel>( thisTransform, "Label_Time" );

		// Ok
		m_buttonOk = Helper.GetFindChildComponent<UIButton>( thisTransform, "Button_Ok" );
		UILabel label = Helper.GetFindChildComponent<UILabel>( m_buttonOk.transform, "Label" );
		label.text = Helper.GetUIString( "Rebirth_Ok" );

		// UseOk
		m_buttonUseOk = Helper.GetFindChildComponent<UIButton>( thisTransform, "Button_UseCash" );
		m_labelUseCash = Helper.GetFindChildComponent<UILabel>( m_buttonUseOk.transform, "Label" );
		m_labelStrikeFirst = Helper.GetFindChildComponent<UILabel>( m_buttonUseOk.transform, "Strike_First" );
		m_labelStrikeFirst.text = Helper.GetUIString( "Rebirth_Continue" );
	}

	/// <summary>
	/// A negative Num keeps the previous performance number, so the panel can be re-shown without
	/// changing it.
	/// </summary>
	public void SetInfo( int Num )
	{
		// Set Performance
		if ( Num >= 0 )
			m_PerformanceNum = Num;

		// Set Message.
		int RandValue = Random.Range( 0, 4 );
		// Random.Range with int bounds excludes the upper bound, so RandValue is 0 to 3 and the
		// key is one of Rebirth_Explain0 to Rebirth_Explain3.
		string strMsg = Helper.GetUIString( Helper.GetAppendString( "Rebirth_Explain{0}", RandValue.ToString() ) );
		m_labelMsg.text = strMsg;

		// Set Time
		m_spriteTime.transform.localScale = new Vector3( 0.0f, 1.0f, 1.0f );
		// The bar is collapsed to x scale 0 and the label cleared before the coroutine's first
		// tick redraws them.
		m_labelTime.text = "";

		// Set Continue Info
		int ConvertZone = Helper.ConvertZoneFromStage( Singleton<MyAccount>.Instance.BattleNormalInfo.CurLevel );
		m_ContinueInfo = Singleton<TableManager>.Instance.GetBattleContinueInfo( ConvertZone );
		// With no continue entry the buttons keep their last state and no timer starts, and
		// OnClick_Rebirth then returns at once.
		if ( m_ContinueInfo == null )
			return;

		// Set Button
		if ( m_ContinueInfo.iUseCash > 0 )
		{
			m_buttonOk.gameObject.SetActive( false );
			m_buttonUseOk.gameObject.SetActive( true );

			// The "#,##0" format groups thousands, e.g. 1500 shows as 1,500.
			m_labelUseCash.text = m_ContinueInfo.iUseCash.ToString( "#,##0" );
		}
		else
		{
			m_buttonOk.gameObject.SetActive( true );
			m_buttonUseOk.gameObject.SetActive( false );
		}

		// Start Timer
		StopAllCoroutines();
		m_CurTime = 0.0f;
		StartCoroutine( Coroutine_Time( m_ContinueInfo.fPopupTime ) );
	}

	/// <summary>
	/// Each frame adds the smoothed delta to m_CurTime, yields, then redraws the bar as elapsed
	/// over MaxTime and the label as the seconds left; e.g. MaxTime 10 at 2.5 s elapsed gives scale
	/// 0.25 and "7.5".
	/// </summary>
	IEnumerator Coroutine_Time( float MaxTime, float DelayTime = 0.0f )
	{
		yield return new WaitForSeconds( DelayTime );

		float Process = 0.0f;
		float Remain = 0.0f;

		while ( m_CurTime < MaxTime )
		{
			m_CurTime += Time.smoothDeltaTime;
			yield return null;

			// UI
			Process = m_CurTime / MaxTime;
			m_spriteTime.transform.localScale = new Vector3( Process, 1.0f, 1.0f );

			Remain = MaxTime - m_CurTime;
			m_labelTime.text = Remain.ToString( "0.0" );
		}

		// Send Battle Result
		m_CurTime = 0.0f;
		Singleton<NetworkManager>.Instance.Send_StageFail();

		// UI
		thisTransform.gameObject.SetActive( false );
	}

	/// <summary>
	/// m_CurTime is not reset here, so the countdown continues from where it stopped instead of
	/// starting over.
	/// </summary>
	public void ReTimer()
	{
		if ( m_ContinueInfo != null )
			StartCoroutine( Coroutine_Time( m_ContinueInfo.fPopupTime ) );
	}
	#endregion

	public void OnClick_Rebirth()
	{
		if ( m_ContinueInfo == null )
			return;

		// Stop Time.
		StopAllCoroutines();

		// Rebirth 가능
		if ( m_ContinueInfo.iUseCash > 0 )
		{
			// Without enough cash the timer stays stopped, the panel stays open and the diamond
			// purchase popup opens if one exists.
			if ( Singleton<MyAccount>.Instance.Cash >= m_ContinueInfo.iUseCash )
			{
				// Send Message
				Singleton<NetworkManager>.Instance.Send_StageContinue();

				// Start Rebirth
				m_CurTime = 0.0f;
				Singleton<BattleScene>.Instance.PlayerRebirth( m_PerformanceNum );

				// UI
				thisTransform.gameObject.SetActive( false );
			}
			else
			{
                if (UI.BattlePopup != null)
                    UI.BattlePopup.SetActivePurchase(ItemDefine.e_MoneyType.Diamond);
			}
		}
		else
		{
			// Start Rebirth
			m_CurTime = 0.0f;
			// A free continue revives without sending the continue message.
			Singleton<BattleScene>.Instance.PlayerRebirth( m_PerformanceNum );

			// UI
			thisTransform.gameObject.SetActive( false );
		}
	}
}
#endregion
