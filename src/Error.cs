namespace SPA
{
    /// <summary>
    /// A bad value found by the reader: the section and the field it belongs to.
    /// </summary>
    public class Error
    {
        public readonly InputDataGroup group;
        public readonly string field;

        public Error(InputDataGroup group, string field)
        {
            this.group = group;
            this.field = field;
        }
    }
}
