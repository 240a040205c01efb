/*
 * Bundles a gold amount, held as a long, with a powder amount; both start at zero.
 */
namespace GameDefine
{
    public class TimeleapReward
    {
        public long     Gold    = 0L;
        public int      Powder  = 0;
    }
}
