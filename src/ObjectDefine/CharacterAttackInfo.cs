/*
 * Rolls the damage of one hit for a battle object. The constructor looks up a damage-calculation
 * row and derives a move-attack factor from the owner's Dex. Init splits the range 0 to 1 into
 * five cumulative thresholds from the critical and double-critical rates. GetDamage then draws one
 * random number against those thresholds to pick a variance band and possibly a critical
 * multiplier. Init must follow a constructor that found its row, because fDamageRange is allocated
 * only after that lookup succeeds.
 */
using UnityEngine;
using System;

namespace ObjectDefine
{
    public class CharacterAttackInfo
    {
        /// <summary>
        /// Remaining critical hits (index 0) and double-critical hits (index 1). Init refills both
        /// counts, and GetDamage spends one each time it applies the matching multiplier.
        /// </summary>
        public int[] CriticalCount = new int[2];
        public DBDefine.DamageCalInfo DamageCal;
        public float[] fDamageRange;

        private BattleObject m_OwnerObject;

        private float MoveAttakVar;
        private float fAttackUp;
        private float fAttackDown;

        public CharacterAttackInfo(BattleObject Owner)
        {
            m_OwnerObject = Owner;
            // Integer division drops the last two digits, so every object index in the same
            // hundred shares one damage row; for example, 1234 becomes 1200.
            int nDamageCalIndex = m_OwnerObject.DBInfo.iIndex / 100 * 100;

            DamageCal = Singleton<TableManager>.Instance.GetDamageCalInfo(nDamageCalIndex);
            if (DamageCal == null)
            {
                Debug.LogErrorFormat("{0}인덱스 정보를 데미지 계산 테이블에서 찾을수 없습니다.", nDamageCalIndex.ToString());
                // Returning here leaves fDamageRange null and MoveAttakVar at zero.
                return;
            }

            fDamageRange = new float[5];

            // Dex times MovedDmgVar cubed; GetDamage multiplies this by the caller's move-attack
            // value.
            MoveAttakVar = this.m_OwnerObject.thisStackInfo.Dex * Mathf.Pow(DamageCal.MovedDmgVar, 3);
            
        }

        public void Init(float Critical, float DoubleCritical, ulong AttUp, ulong AttDown)
        {
            // The thresholds are cumulative and each is divided by 1 + Critical + DoubleCritical,
            // so the last one reaches 1. With Critical 0.2 and DoubleCritical 0.05, index 2 is 1 /
            // 1.25 = 0.8 and index 3 is 1.2 / 1.25 = 0.96. That leaves 0.8 to 0.96 for critical
            // hits and 0.96 to 1 for double-critical hits.
            fDamageRange[0] = (DamageCal.fPerLow) / (1 + Critical + DoubleCritical);
            fDamageRange[1] = (1 - DamageCal.fPerHigh) / (1 + Critical + DoubleCritical);
            fDamageRange[2] = 1 / (1 + Critical + DoubleCritical);
            fDamageRange[3] = (1 + Critical) / (1 + Critical + DoubleCritical);
            fDamageRange[4] = 1;
            InitCriticalCount(Critical, DoubleCritical);

            // The upper and lower attack stats are held as floats, and GetDamage chooses between
            // them by its IsAttackUp flag.
            fAttackUp = AttUp;
            fAttackDown = AttDown;
        }

        public void InitCriticalCount(float Critical, float DoubleCritical)
        {
            // Rates become whole hit counts, and Convert.ToInt32 rounds to the nearest integer;
            // for example, 0.2 gives 20 critical hits.
            CriticalCount[0] = System.Convert.ToInt32(Critical * 100);
            CriticalCount[1] = System.Convert.ToInt32(DoubleCritical * 100);
        }

        public long GetDamage(bool IsAttackUp, int MoveAtkValue, out int CriticalType)
        {
            float FinalATk = 0.0F;
            // damage range
            float fDamageRate = 1.0F;
            float Ran = 0.0F;
            CriticalType = 0;

            // One draw in [0, 1] chooses the band: the first threshold it does not exceed wins.
            float fBuf = UnityEngine.Random.Range(0, 1.0F);
            if(fBuf <= fDamageRange[0])
            {
                Ran = UnityEngine.Random.Range(0, DamageCal.RangeLow);
            }
            else if(fBuf <= fDamageRange[1])
            {
                Ran = UnityEngine.Random.Range(DamageCal.RangeLow, DamageCal.RangeMid);
            }
            else if (fBuf <= fDamageRange[2])
            {
                Ran = UnityEngine.Random.Range(DamageCal.RangeMid, DamageCal.RangeHigh);
            }
            else if (fBuf <= fDamageRange[3])
            {
                // Once the count reaches zero, a roll in this band keeps rate 1 and CriticalType 0
                // and only picks a variance.
                if(CriticalCount[0] != 0)
                {
                    CriticalCount[0] -= 1;
                    fDamageRate = 1.5F;
                    CriticalType = 1;
                }
                Ran = UnityEngine.Random.Range(0, DamageCal.RangeHigh);

            }
            else if (fBuf <= fDamageRange[4])
            {
                if(CriticalCount[1] != 0)
                {
                    CriticalCount[1] -= 1;
                    fDamageRate = 3.0F;
                    CriticalType = 2;
                }
                Ran = UnityEngine.Random.Range(0, DamageCal.RangeHigh);
                    
            }

            float MoveAtk = MoveAtkValue * MoveAttakVar;

            if (IsAttackUp == true)
            {
                // Damage is (attack + move attack) × rate × (1 + Ran), truncated toward zero by
                // the long cast.
                FinalATk = (fAttackUp + MoveAtk) * fDamageRate * (1 + Ran);
            }
            else
            {
                FinalATk = (fAttackDown + MoveAtk) * fDamageRate * (1 + Ran);
            }

            return (long)FinalATk;
        }

    }

}
