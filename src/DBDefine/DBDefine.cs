/*
 * Plain data records with public fields and no behavior: an achievement entry with counts, reward
 * and index fields, and a rate paired with a grade limit.
 */
namespace DBDefine
{
    public class AchievementInfo
    {
        public int iIndex = 0;
        public string strTitle;
        public string strDesc;
        public int iMaxCount = 0;
        public int iRewardType = 0;
        public int iRewardValue = 0;
        public int iPrevIndex;
        public int iNextIndex;
        public bool IsCountLink = false;
    }

    public class RateInfo
    {
        public int iRate;
        public int iGradeLimit;
    }
}
