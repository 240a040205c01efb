/*
 * Wraps one AnimationClip, derives an e_AniState from the clip's lowercased name split on
 * underscores, and attaches named animation events to the clip when the constructor asks for them.
 * The constructor stores the flag before SetState runs because AddEvent reads it. SetState then
 * picks the state and adds the events, so all of this happens once, at construction. Release
 * clears the state and the clip reference but leaves any events it added on the clip.
 */
using UnityEngine;

namespace AnimationDefine
{
	public class AniClipInfo
	{
		public AnimationClip m_Clip { get; private set; }
		public e_AniState m_State { get; private set; }
		/// <summary>
		/// Read by AddEvent; when false, the state is still derived but the clip gets no events.
		/// </summary>
		bool IsAddEvent;

		public AniClipInfo( AnimationClip AniClip, bool IsAddEvent )
		{
			this.IsAddEvent = IsAddEvent;
			m_Clip = AniClip;
			SetState();
		}

		public void Release()
		{
			m_State = e_AniState.None;
			m_Clip = null;
		}

		void SetState()
		{
			if( m_Clip == null )
				return;

			// Matching ignores case: a clip named Walk_Back becomes walk_back and splits into walk
			// and back; any parts after a second underscore are never read.
			string ClipName = m_Clip.name.ToLower();
			string[] StrSplit = ClipName.Split( new char[] { '_' } );
			if( StrSplit.Length < 2 )
				StrSplit = new string[] { StrSplit[0], "" };

			// A name with no underscore gets an empty second part, so the cases that read
			// StrSplit[1] see no variant.
			switch( StrSplit[0] )
			{
				// A prefix with no case here, or a sub-part that none of a case's checks match,
				// leaves m_State at its previous value, which on a new object is its default.
				case "idle":
					m_State = e_AniState.Idle;
					break;

				case "preidle":
					m_State = e_AniState.PreIdle;
					break;

				case "lobbyidle":
					m_State = e_AniState.LobbyIdle;
					break;

				case "run":
					m_State = e_AniState.Run;
					break;

				case "death":
					m_State = e_AniState.Death;
					break;

				case "win0":
					m_State = e_AniState.Win0;
					break;

				case "win1":
					m_State = e_AniState.Win1;
					break;

				case "win2":
					m_State = e_AniState.Win2;
					break;

				case "hit":
					m_State = e_AniState.Hit;
					break;

				case "hoa" :
					m_State = e_AniState.HoldFailAttack;
					break;

				case "hoh" :
					m_State = e_AniState.HoldFailTarget;
					break;

				case "touch0" :
					m_State = e_AniState.Touch0;
					break;

				case "touch1" :
					m_State = e_AniState.Touch1;
					break;

				case "loseidle0" :
					m_State = e_AniState.LoseIdle0;
					break;

				case "loseidle1" :
					m_State = e_AniState.LoseIdle1;
					break;

				case "walk":
					// check sub
					if( StrSplit[1] == "back" )
					{
						m_State = e_AniState.Walk_Back;
					}
					else
					{
						m_State = e_AniState.Walk;
					}
					break;

				case "guard":
					if( StrSplit[1] == "stand" )
					{
						m_State = e_AniState.GuardUpper;
					}
					else if( StrSplit[1] == "crouch" )
					{
						m_State = e_AniState.GuardLower;
					}

					break;

				case "abnormal":
					// check sub
					if( StrSplit[1] == "stun" )
					{
						m_State = e_AniState.Abnormal_Stun;
					}
					else if( StrSplit[1] == "airing" )
					{
						m_State = e_AniState.Abnormal_KnockUp;
						// Fires 0.6667 seconds before the clip ends: for a 2-second clip, OnAirHit
						// lands at 1.3333 s.
						AddEvent( "OnAirHit", m_Clip.length - 0.6667f );
					}
					else if( StrSplit[1] == "airingidle" )
					{
						m_State = e_AniState.Abnormal_KnockUpIdle;
					}
					else if( StrSplit[1] == "airinghit" )
					{
						m_State = e_AniState.Abnormal_KnockUpHit;
					}
					else if( StrSplit[1] == "fallweak" )
					{
						m_State = e_AniState.Abnormal_KnockFall;
					}
					else if( StrSplit[1] == "fallstrong" )
					{
						m_State = e_AniState.Abnormal_KnockFallStrong;
					}
					else if( StrSplit[1] == "knockdown" )
					{
						m_State = e_AniState.Abnormal_KnockDownBack;
						// OnDownStart sits at the clip's last moment, the same time as OnAniEnd,
						// so knockdown and knockback clips end with two events.
						AddEvent( "OnDownStart", m_Clip.length );
					}
					else if( StrSplit[1] == "knockback" )
					{
						m_State = e_AniState.Abnormal_KnockBackBack;
						AddEvent( "OnDownStart", m_Clip.length );
					}

					break;

				case "down":
					if( StrSplit[1] == "front" )
					{
						m_State = e_AniState.Down_Front;
					}
					else if( StrSplit[1] == "back" )
					{
						m_State = e_AniState.Down_Back;
					}

					break;

				case "rising":
					if( StrSplit[1] == "front" )
					{
						m_State = e_AniState.Rising_Front;
					}
					else if( StrSplit[1] == "back" )
					{
						m_State = e_AniState.Rising_Back;
					}

					break;

				case "spawn":
					if( StrSplit[1] == "0" )
					{
						m_State = e_AniState.Spawn0;
					}
					else if( StrSplit[1] == "1" )
					{
						m_State = e_AniState.Spawn1;
					}
					else if( StrSplit[1] == "2" )
					{
						m_State = e_AniState.Spawn2;
					}

					break;

				case "lose":
					if( StrSplit[1] == "0" )
					{
						m_State = e_AniState.Lose0;
					}
					else if( StrSplit[1] == "1" )
					{
						m_State = e_AniState.Lose1;
					}
					else if( StrSplit[1] == "2" )
					{
						m_State = e_AniState.Lose2;
					}
					break;

				case "loseloop":
					if( StrSplit[1] == "0" )
					{
						m_State = e_AniState.LoseLoop0;
					}
					else if( StrSplit[1] == "1" )
					{
						m_State = e_AniState.LoseLoop1;
					}
					else if( StrSplit[1] == "2" )
					{
						m_State = e_AniState.LoseLoop2;
					}
					break;

				case "crouch":
					m_State = e_AniState.Crouch;
					break;

				case "jump":
					m_State = e_AniState.Jump;
					break;

				case "stand":
					m_State = e_AniState.Stand;
					break;

				case "defence":
					m_State = e_AniState.Defence;
					break;

				case "action":
					m_State = e_AniState.Action;
					break;
			}

			// Every non-null clip gets OnAniEnd at its full length, whether or not its name
			// matched a state; the null check at the top is what keeps this line from reading a
			// missing clip.
			AddEvent( "OnAniEnd", m_Clip.length );
		}

		void AddEvent( string FunctionName, float fTime )
		{
			if( IsAddEvent == false )
				return;

			// An event already on the clip with the same function name and exactly the same time
			// is not added again, so building a second AniClipInfo for the same clip does not
			// double its events; the same name at another time still gets a new event.
			if( m_Clip.events.Length > 0 )
			{
				foreach( AnimationEvent aeTemp in m_Clip.events )
				{
					if( aeTemp.functionName == FunctionName && aeTemp.time == fTime )
					{
						// the name and time alreadly exist
						return;
					}
				}
			}

			AnimationEvent AniEvent = new AnimationEvent(); // 0f == First Frame , Last Frame == AniLength
			AniEvent.time = fTime;
			AniEvent.functionName = FunctionName;
			m_Clip.AddEvent( AniEvent );
		}
	}
}
