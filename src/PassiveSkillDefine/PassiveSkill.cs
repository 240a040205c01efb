/*
 * Represents one passive skill of a character and derives its effect value, next-level value,
 * powder cost and upgrade time from the passive table row and the current level. Set-option
 * bonuses are kept in units of 1/10000 and scale both values. A timed upgrade sets bUpgrading,
 * which freezes Update, and a realtime coroutine on MyCharacter counts the time down. When the
 * countdown ends, EndLevelUp clears the flag and raises the level.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace PassiveSkillDefine
{
    using DBDefine;
    using ObjectDefine;

    public class PassiveSkill
    {
        /// <summary>
        /// The passive type value; it is also the key in the owning character's PassiveSkill
        /// dictionary.
        /// </summary>
        public int                  iKind;
        public int                  iLevel;
        public PassiveBuffInfo      DBInfo;

        /// <summary>
        /// Seconds left in a running upgrade, reduced by the coroutine.
        /// </summary>
        public float                fRemainTime;
        /// <summary>
        /// Realtime timestamp of the last countdown tick, not an accumulated duration; EndLevelUp
        /// resets it to 0.
        /// </summary>
        public float                fElapsedTime;
        public bool                 bUpgrading;
        private Coroutine           m_CoroutineLvUp;
        
        /// <summary>
        /// Base value for the current level, before any set-option bonus.
        /// </summary>
        float                       fOrgValue;
        /// <summary>
        /// Set-option bonus in units of 1/10000; for example, 500 adds 5% to both values.
        /// </summary>
        int                         iSetOptionValue;
        /// <summary>
        /// Effective value for the current level, including the bonus; ApplyPlayerStats passes it
        /// to the player.
        /// </summary>
        public float                fValue;

        /// <summary>
        /// The next level's base value, before any set-option bonus.
        /// </summary>
        float                       fOrgUpValue;
        /// <summary>
        /// Next-level value including the bonus; at max level it equals the current value.
        /// </summary>
        public float                fUpValue;
        public int                  ReqPowder;
        public float                fReqTime;

        BaseCharacterInfo           m_CharInfo;
        public BaseCharacterInfo    CharInfo
        {
            get
            {
                return m_CharInfo;
            }
        }
                
        public PassiveSkill(BaseCharacterInfo CharInfo)
        {
            m_CharInfo = CharInfo;
        }

        /// <summary>
        /// Exact equality; SetLevel clamps to iMaxLevel, so levels set through it cannot pass the
        /// maximum.
        /// </summary>
        public bool IsMaxLevel()
        {
            return iLevel == DBInfo.iMaxLevel;
        }

        /// <summary>
        /// Replaces the bonus rather than adding to it; for example, 500 with fOrgValue 20 gives
        /// fValue 21. Passing 0 restores the base values.
        /// </summary>
        public void SetOptionValue( int SetOptionValue )
        {
            iSetOptionValue = SetOptionValue;
            var NewValue = ( ( float )iSetOptionValue / 10000.0f ) * fOrgValue;
            fValue = fOrgValue + NewValue;
            fUpValue = fOrgUpValue + ( ( float )iSetOptionValue / 10000.0f ) * fOrgUpValue;
        }

        /// <summary>
        /// Accumulates onto the existing bonus, so each call adds a further percentage to the same
        /// base values.
        /// </summary>
        public void AddOptionValue( int SetOptionValue )
        {
            iSetOptionValue += SetOptionValue;
            fValue = fOrgValue + ( ( float )iSetOptionValue / 10000.0f * fOrgValue );
            fUpValue = fOrgUpValue + ( ( float )iSetOptionValue / 10000.0f * fOrgUpValue );
        }

        public void SetLevel( int iLevel, bool bPlayerStat = true, bool bUI = true  )
        {
            // Levels at or above the table maximum are clamped to it.
            if(DBInfo.iMaxLevel <= iLevel)
            {
                iLevel = DBInfo.iMaxLevel;
            }

            this.iLevel = iLevel;
            Update( bPlayerStat );

            if ( UI.Character != null && bUI )
            {               
                UI.Character.UpdatePassiveSkill( this );
            }
        }

        public void Update( bool bUpdatePlayer = true )
        {
            // Values stay frozen while an upgrade is running; EndLevelUp clears the flag before
            // SetLevel so the new level is computed.
            if ( bUpgrading == true )
                return;

            // The condition is a float, so the division is in floating point and then floored.
            // Example: level 7, condition 5, base 10, var0 1, var1 3 gives 10 + 7 + 1*3 = 20.
            var StatFloor = Mathf.Floor( iLevel / DBInfo.fStatIncreaseCondition );
            fOrgValue =
                DBInfo.fStatBase +      // 초기값
                iLevel * DBInfo.fStatIncreaseVar0 +         // + (레벨 * 계수 (초기 표시 계수))
                StatFloor * DBInfo.fStatIncreaseVar1          // + ('레벨 / 조건' 내림 * 계수 (조건마다 증가량))
                ;

            var NewValue = ( ( float )iSetOptionValue / 10000.0f ) * fOrgValue;
            fValue = fOrgValue + NewValue;

            // 강화 목표는 다음 레벨에 표시
            if ( iLevel == DBInfo.iMaxLevel )
            {
                fOrgUpValue = fOrgValue;
            }
            else
            {
                int UpLv = iLevel + 1;
                StatFloor = Mathf.Floor( UpLv / DBInfo.fStatIncreaseCondition );
                fOrgUpValue =
                    DBInfo.fStatBase +      // 초기값
                    UpLv * DBInfo.fStatIncreaseVar0 +         // + (레벨 * 계수 (초기 표시 계수))
                    StatFloor * DBInfo.fStatIncreaseVar1          // + ('레벨 / 조건' 내림 * 계수 (조건마다 증가량))
                    ;
            }
            // The bonus scales the next-level value by the same factor as the current value.
            fUpValue = fOrgUpValue + ( ( float )iSetOptionValue / 10000.0f ) * fOrgUpValue;

            // 다음 레벨 분말 필요량과 시간은 현재 레벨 기준.
            var Result = Mathf.Pow( ( DBInfo.fCostIncreaseVar0 * iLevel ), 2 ) + ( DBInfo.fCostIncreaseVar1 * iLevel ) + DBInfo.fCostIncreaseVar2;
            var Cost = Mathf.Pow( Result, DBInfo.fCostIncreaseTrial );
            ReqPowder = Mathf.FloorToInt( DBInfo.fCostBase + Cost );

            var TimeResult = Mathf.Pow( ( DBInfo.fTimeIncreaseVar0 * iLevel ), 2 ) + ( DBInfo.fTimeIncreaseVar1 * iLevel ) + DBInfo.fTimeIncreaseVar2;
            var ReqTime = Mathf.Pow( TimeResult, DBInfo.fTimeIncreaseTrial );
            // The power term is capped at fTimeMax before the base time is added, so the total can
            // exceed fTimeMax by up to fTimeBase.
            fReqTime = DBInfo.fTimeBase + Mathf.Min( ReqTime, DBInfo.fTimeMax );

            if ( bUpdatePlayer )
            {
                // The player is found through the owning character's type, so skills on a
                // character with no matching player change no stats.
                ApplyPlayerStats( MyCharacter.Instance.GetPlayer( ( int )m_CharInfo.CurrentPlayerType() ) );
            }
        }

        /// <summary>
        /// Stack info is updated for every passive type, while only attack, critical and
        /// double-critical passives also push fValue directly to the player.
        /// </summary>
        public void ApplyPlayerStats(BattleObject Player)
        {
            if(Player != null)
            {
                Player.thisStackInfo.UpdatePassiveStat( m_CharInfo, this );

                switch ( DBInfo.eType )
                {
                    case e_PassiveKind.AttackValueUp:
                        Player.SetPassiveAttackUp( fValue );
                        break;

                    case e_PassiveKind.CriticalRateUp:
                        Player.SetPassiveBuffCritialUp( fValue );
                        break;

                    case e_PassiveKind.DoubleCriticalRateUp:
                        Player.SetPassiveBuffDoubleCritialUp( fValue );
                        break;
                }
            }
        }

        public void StartLevelUp(float fRemainTime)
        {
            bUpgrading = true;
            this.fRemainTime = fRemainTime;
            fElapsedTime = Time.realtimeSinceStartup;

            // The coroutine runs on the MyCharacter instance, so it depends on that object staying
            // active.
            m_CoroutineLvUp = MyCharacter.Instance.StartCoroutine( Coroutine_Upgrading() );
        }

        public void EndLevelUp()
        {
            bUpgrading = false;
            fElapsedTime = 0.0f;
            // Raises the level by one; SetLevel recomputes values, applies player stats and
            // refreshes the UI.
            SetLevel( ++iLevel );
        }

        public IEnumerator Coroutine_Upgrading()
        {
            while ( fRemainTime > 0f )
            {
                // Each tick subtracts the real time since the last tick; the wait is 0.5 s of
                // unscaled time, so the countdown does not follow Time.timeScale.
                fRemainTime -= Time.realtimeSinceStartup - fElapsedTime;
                fElapsedTime = Time.realtimeSinceStartup;
                if ( UI.Character != null && UI.Character.IsShow() )
                {
                    UI.Character.UpdatePassiveSkillTimer( this );
                }
                yield return new WaitForSecondsRealtime( 0.5f );
            }
            // Reached once the remaining time drops to 0 or below, which can be up to one tick
            // later than the exact end.
            EndLevelUp();
        }
    }
}
