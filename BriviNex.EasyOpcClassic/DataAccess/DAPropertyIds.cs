namespace BriviNex.EasyOpc.DataAccess
{
    /// <summary>
    /// Well-known data-access property ids.
    /// </summary>
    public static class DAPropertyIds
    {
        /// <summary>
        /// No property.
        /// </summary>
        public const int Null = 0;
    }
}
