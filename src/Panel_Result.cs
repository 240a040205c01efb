/*
 * Displays the end-of-battle result for one of three modes: hard core, time leap or PvP. Awake
 * caches the labels under each mode's child object and hides all three blocks. Each Set*Result
 * method shows its own block, fills the title, counts and gold and powder rewards from account or
 * game singletons, records the mode, and starts a ten-second countdown. When the countdown ends it
 * calls OnClick_Ok itself, so waiting closes the panel the same way as tapping Ok. The recorded
 * mode decides whether Ok reloads the battle scene or only hides the panel.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Panel_Result : MonoBehaviour 
{
	#region Base
	/// <summary>
	/// Max is used as the value meaning that no result has been set yet.
	/// </summary>
	public enum e_ResultType
	{
		HardCore		= 0,
		TimeLeap		= 1,
		Pvp				= 2,

		Max
	}

	private Transform thisTransform				= null;
	private UILabel m_labelTitle				= null;		// Label Title
	private GameObject m_objHardCore			= null;		// 하드코어 게임 오브젝트
	private UILabel m_labelHigh					= null;		// 최고기록  텍스트
	private UILabel m_labelHighCount			= null;		// 최고기록  숫자
	private UILabel m_labelCurrent				= null;		// 현재기록  텍스트
	private UILabel m_labelCurrentCount			= null;		// 현재기록  숫자
	private GameObject m_objTimeleap			= null;		// 시간이동 게임 오브젝트
	private UILabel m_labelTimeleapMapName		= null;		// 맵이름
	private UILabel m_labelTimeleapResult		= null;		// 시간이동 텍스트
	private UILabel m_labelTimeleapResultCount	= null;		// 획득한 몬스터 수
	private GameObject m_objPvp					= null;		// 피비피 결과 게임 오브젝트
	private UILabel m_labelPvpWin				= null;		// 승패 결과
	private UILabel m_labelPvpPoint				= null;		// 승급점수 텍스트
	private UILabel m_labelPvpPointCount		= null;		// 승급점수 숫자
	/// <summary>
	/// The three slots are filled from children Sprite_Star0 to Sprite_Star2 in Awake and indexed
	/// the same way in SetPvpResult.
	/// </summary>
	private UISprite[] m_spritePvpStar			= new UISprite[3];		// Pvp Star
	private UILabel m_labelRewardGold			= null;		// 획득한 골드
	private UILabel m_labelRewardPowder			= null;		// 획득한 파우더
	private UISprite m_spriteTime				= null;		// 시간 Progress
	private UILabel m_labelTime					= null;		// 시간

	#region Use
	/// <summary>
	/// While this is still Max, OnClick_Ok only plays the click sound and does nothing else.
	/// </summary>
	private e_ResultType m_eResultType			= e_ResultType.Max;
	#endregion

	void Awake()
	{
		thisTransform = transform;

		// Title
		m_labelTitle = Helper.GetFindChildComponent<UILabel>( thisTransform, "Label_Title" );

		// Ok Button
		UIButton buttonOk = Helper.GetFindChildComponent<UIButton>( thisTransform, "Button_Ok" );
		UILabel labelOk = Helper.GetFindChildComponent<UILabel>( buttonOk.transform, "Label" );
		labelOk.text = Helper.GetUIString( "Button_Ok" );

		// HardCore
		Transform findTrans = Helper.FindChild( thisTransform, "HardCore" );
		if ( findTrans != null )
		{
			m_objHardCore = findTrans.gameObject;
			m_labelHigh = Helper.GetFindChildComponent<UILabel>( findTrans, "Label_HighScore" );
			m_labelHighCount = Helper.GetFindChildComponent<UILabel>( findTrans, "Label_HighScore_Count" );
			m_labelCurrent = Helper.GetFindChildComponent<UILabel>( findTrans, "Label_CurrentScore" );
			m_labelCurrentCount = Helper.GetFindChildComponent<UILabel>( findTrans, "Label_CurrentScore_Count" );
		}

		// Timeleap
		findTrans = Helper.FindChild( thisTransform, "Timeleap" );
		if ( findTrans != null )
		{
			m_objTimeleap = findTrans.gameObject;
			m_labelTimeleapMapName = Helper.GetFindChildrenComponent<UILabel>( findTrans, "Label_TimeleapMapName" );
			m_labelTimeleapResult = Helper.GetFindChildComponent<UILabel>( findTrans, "Label_TimeleapResult" );
			m_labelTimeleapResultCount = Helper.GetFindChildComponent<UILabel>( findTrans, "Label_TimeleapResult_Count" );
		}

		// Pvp
		findTrans = Helper.FindChild( thisTransform, "Pvp" );
		if ( findTrans != null)
		{
			m_objPvp = findTrans.gameObject;

			// 별 최초 세팅
			for ( int i = 0; i < 3; ++i )
			{
				string SpriteName = Helper.GetAppendString( "Sprite_Star{0}", i.ToString() );
				m_spritePvpStar[ i ] = Helper.GetFindChildComponent<UISprite>( findTrans, SpriteName );
			}

			m_labelPvpWin = Helper.GetFindChildComponent<UILabel>( findTrans, "Label_Win" );
			m_labelPvpPoint = Helper.GetFindChildComponent<UILabel>( findTrans, "Label_PvpPoint" );
			m_labelPvpPointCount = Helper.GetFindChildComponent<UILabel>( findTrans, "Label_PvpPoint_Count" );
		}

		// Reward
		m_labelRewardGold = Helper.GetFindChildrenComponent<UILabel>( thisTransform, "Label_Reward_Gold" );
		m_labelRewardPowder = Helper.GetFindChildrenComponent<UILabel>( thisTransform, "Label_Reward_Powder" );

		m_spriteTime = Helper.GetFindChildComponent<UISprite>( thisTransform, "Sprite_Time" );
		m_labelTime = Helper.GetFindChildComponent<UILabel>( thisTransform, "Label_Time" );

		// UI
		m_objHardCore.SetActive( false );
		m_objTimeleap.SetActive( false );
		m_objPvp.SetActive( false );
	}

	/// <summary>
	/// CurrentScore is shown as the current record beside the hard core MaxLevel as the best
	/// record, while the rewards come from the account's hard core totals, not from this argument.
	/// </summary>
	public void SetHardCoreResult( int CurrentScore )
	{
		m_eResultType = e_ResultType.HardCore;

		// UI
		m_objHardCore.SetActive( true );
		m_objTimeleap.SetActive( false );
		m_objPvp.SetActive( false );

		// Title
		m_labelTitle.text = Helper.GetUIString( "HardCoreResult_Title" );

		// Message Text
		m_labelHigh.text = Helper.GetUIString( "HardCoreReuslt_MaxScore" );
		m_labelCurrent.text = Helper.GetUIString( "HardCoreResult_CurScore" );

		// Score
		m_labelCurrentCount.text = CurrentScore.ToString( "#,##0" );
		m_labelHighCount.text = Singleton<MyAccount>.Instance.BattleHardInfo.MaxLevel.ToString( "#,##0" );

		// Reward
		m_labelRewardGold.text = Singleton<MyAccount>.Instance.BattleHardInfo.TotalRewardGold.ToString( "#,##0" );
		m_labelRewardPowder.text = Singleton<MyAccount>.Instance.BattleHardInfo.TotalRewardPowder.ToString( "#,##0" );

		// Timer
		StartCoroutine( Coroutine_Time() );
	}

	/// <summary>
	/// Takes no arguments: the map title comes from the battle scene, the count from the account
	/// total and the rewards from the game manager's time leap reward info.
	/// </summary>
	public void SetTimeleapResult()
	{
		m_eResultType = e_ResultType.TimeLeap;

		// UI
		m_objTimeleap.SetActive( true );
		m_objHardCore.SetActive( false );
		m_objPvp.SetActive( false );

		// Title
		m_labelTitle.text = Helper.GetUIString( "TimeleapResult_Title" );

		// Name
		// 현재 맵의 어느 지역을 하였는가?
		m_labelTimeleapMapName.text = Singleton<BattleScene>.Instance.thisBattleMap.GetMapTitleName();

		// Message Text
		m_labelTimeleapResult.text = Helper.GetUIString( "TimeleapResult_Count" );

		// Timeleap Count
		m_labelTimeleapResultCount.text = Singleton<MyAccount>.Instance.TotalTimeleapCount.ToString( "#,##0" );

		// Reward
		m_labelRewardGold.text = Singleton<GameManager>.Instance.TimeleapRewardInfo.Gold.ToString( "#,##0" );
		m_labelRewardPowder.text = Singleton<GameManager>.Instance.TimeleapRewardInfo.Powder.ToString( "#,##0" );

		// Timer
		StartCoroutine( Coroutine_Time() );
	}

	public void SetPvpResult()
	{
		m_eResultType = e_ResultType.Pvp;

		// UI
		m_objPvp.SetActive( true );
		m_objHardCore.SetActive( false );
		m_objTimeleap.SetActive( false );

		// Title
		m_labelTitle.text = Helper.GetUIString( "PvpResult_Title" );

		// Pvp Result 
		PvpDefine.PvpResult Result = Singleton<MyPvpInfo>.Instance.PvpResultInfo;
		// With no stored PvP result the block is shown with whatever text it last held and no
		// countdown starts, so the panel waits for an Ok tap.
		if ( Result != null )
		{
			// Stars are shown through alpha: Lose hides all three, WinStar0 shows only star 1,
			// WinStar1 shows stars 1 and 2, and WinStar2 shows all three; any other value leaves
			// the stars and win label unchanged.
			switch ( Result.eResult )
			{
				case PvpDefine.e_PvpResult.Lose:		// 패배
					m_spritePvpStar[ 0 ].alpha = 0.0f;
					m_spritePvpStar[ 1 ].alpha = 0.0f;
					m_spritePvpStar[ 2 ].alpha = 0.0f;
					m_labelPvpWin.text = Helper.GetUIString( "PvpResult_Lose" );
					break;

				case PvpDefine.e_PvpResult.WinStar0:	// 승리(최고 승급 상태)
					m_spritePvpStar[ 0 ].alpha = 0.0f;
					m_spritePvpStar[ 1 ].alpha = 1.0f;
					m_spritePvpStar[ 2 ].alpha = 0.0f;
					m_labelPvpWin.text = Helper.GetUIString( "PvpResult_Win" );
					break;

				case PvpDefine.e_PvpResult.WinStar1:	// 승리(보통)
					m_spritePvpStar[ 0 ].alpha = 0.0f;
					m_spritePvpStar[ 1 ].alpha = 1.0f;
					m_spritePvpStar[ 2 ].alpha = 1.0f;
					m_labelPvpWin.text = Helper.GetUIString( "PvpResult_Win" );
					break;

				case PvpDefine.e_PvpResult.WinStar2:	// 승리(최초) 자동 승급
					m_spritePvpStar[ 0 ].alpha = 1.0f;
					m_spritePvpStar[ 1 ].alpha = 1.0f;
					m_spritePvpStar[ 2 ].alpha = 1.0f;
					m_labelPvpWin.text = Helper.GetUIString( "PvpResult_Win" );
					break;
			}

			// Pvp Point
			m_labelPvpPoint.text = Helper.GetUIString( "PvpResult_Point" );
			m_labelPvpPointCount.text = Result.iPvpPoint.ToString( "#,##0" );

			// Reward
			m_labelRewardGold.text = Result.Gold.ToString( "#,##0" );
			m_labelRewardPowder.text = Result.Powder.ToString( "#,##0" );

			// Timer
			StartCoroutine( Coroutine_Time() );
		}
	}

	/// <summary>
	/// Also called by Coroutine_Time when ten seconds pass without a tap.
	/// </summary>
	public void OnClick_Ok()
	{
		Singleton<SoundManager>.Instance.UIClickSound();

		// Lobby
		if ( m_eResultType == e_ResultType.HardCore || m_eResultType == e_ResultType.Pvp )
		{
			// 자신의 캐릭터 액티브 UnSelect
			BattleObject MyObject = Singleton<ObjectManager>.Instance.CurrentPlayer;
			Singleton<MyCharacter>.Instance.SetUnActivePlayer( MyObject );
			thisTransform.gameObject.SetActive( false );

			// 로딩
			Singleton<SceneLoadingManager>.Instance.LoadScene( GameDefine.e_SceneType.Battle );
		}

		// TimeLeap
		else if ( m_eResultType == e_ResultType.TimeLeap )
		{
			thisTransform.gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// Draws before adding the frame delta, so the first frame shows scale 0 and "10.0"; at 4 s
	/// elapsed the bar is 0.4 and the label "6.0", and the loop ends once CurTime reaches 10.
	/// </summary>
	IEnumerator Coroutine_Time()
	{
		float CurTime = 0.0f;
		float Process = 0.0f;
		float Remain = 0.0f;

		while ( CurTime < 10.0f )
		{
			Process = CurTime / 10.0f;
			m_spriteTime.transform.localScale = new Vector3( Process, 1.0f, 1.0f );

			Remain = 10.0f - CurTime;
			m_labelTime.text = Remain.ToString( "0.0" );

			CurTime += Time.smoothDeltaTime;
			yield return null;
		}

		// Event
		OnClick_Ok();
	}

	#endregion
}
