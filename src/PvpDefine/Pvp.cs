/*
 * Plain data holders for PVP: a match result with its rewards, a selected opponent with loot and
 * reward figures, ranking rows, and history entries. PvpTargetInfo exposes read-only properties
 * that change only through its Set methods. The other classes use public fields.
 */
using UnityEngine;

namespace PvpDefine
{
    using ObjectDefine;

    // PVP 결과
    public class PvpResult
    {
        public e_PvpResult eResult;
        public int iPvpPoint;

        /// <summary>
        /// Gold is a long here and in the target and history classes, while powder and score are
        /// int.
        /// </summary>
        public long Gold;
        public int Powder;
    }

    // PVP 상대 정보
    public class PvpTargetInfo
    {
        public string UID               { get; private set; }
        public void SetUID( string UID )
        {
            this.UID = UID;
        }

        public string NickName          { get; private set; }
        public void SetNickName( string Nick )
        {
            NickName = Nick;
        }

        public int Point                { get; private set; }
        public void SetPoint(int Point)
        {
            this.Point = Point;
        }

        public long PillageGold         { get; private set; }
        public void SetPillageGold( long Gold )
        {
            PillageGold = Gold;
        }

        public int PillagePowder        { get; private set; }
        public void SetPillagePowder( int Powder )
        {
            PillagePowder = Powder;
        }

        public int Rank                 { get; private set; }
        public void SetRank( int Rank )
        {
            this.Rank = Rank;
        }

        public int BaseRewardGold       { get; private set; }
        public void SetBaseRewardGold( int Gold )
        {
            BaseRewardGold = Gold;
        }

        public int BaseRewardPowder     { get; private set; }
        public void SetBaseRewardPowder( int Powder )
        {
            BaseRewardPowder = Powder;
        }

        /// <summary>
        /// Stored as given; no range is enforced.
        /// </summary>
        public float LastHpPercent      { get; private set; }
        public void SetLastHpPercent( float Percent )
        {
            LastHpPercent = Percent;
        }

        /// <summary>
        /// Five entries, one per main combo slot, matching the size of
        /// BaseCharacterInfo.SlotComboIndex.
        /// </summary>
        public float[] SlotComboRate = new float[5];

        /// <summary>
        /// Holds a full character record for the opponent; PassiveSkill levels on such records are
        /// meant to be set through SetOtherPassive.
        /// </summary>
        public BaseCharacterInfo CharInfo      { get; private set; }
        public void SetCharInfo( BaseCharacterInfo Info )
        {
            CharInfo = Info;
        }
    }

    // PVP 랭킹 항목에 쓰일 정보
    public class PvpRankInfo
    {
        public int      Ranking;
        public int      TableIndex;
        public int      Score;
        public string   Nickname;
    }

    // PVP 약탈 기록
    public class PvpHistory
    {
        public string   TargetNickName;
        public int      TargetTableIndex;
        public int      TargetScore;
        
        public int      GetScore;
        public long     GetGold;
        public int      GetPowder;
        public int      TargetRank;

        public bool     IsWin;

        /// <summary>
        /// Kept as a string; no parsing happens here.
        /// </summary>
        public string   strTime;
    }
}
