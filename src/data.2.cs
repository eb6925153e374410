namespace SPA
{
    /// <summary>
    /// Same fields as Data, but units holds int rather than short; the two types are not
    /// interchangeable.
    /// </summary>
    public class data
    {
        public int rerun;
        public int numcase;
        public int comb;
        public int page_num;
        public int lines;
        public int[] units;

        public data()
        {
            units = new int[21];
        }
    }
}
