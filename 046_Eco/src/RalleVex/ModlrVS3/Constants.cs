namespace RalleVex.ModlrVS3
{
    /// <summary>
    /// Constants used for manifest generation.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Name of the company publishing this package.
        /// </summary>
        public const string CompanyName = "NorviRen AB";
       
        /// <summary>
        /// Name of the product published in this package.
        /// </summary>
        public const string ProductName = "NorviRen";
        
        /// <summary>
        /// Version number of the product including build automation.
        /// This is sematic version x.y.z-prerelease_0000
        /// </summary>
        public const string ProductVersion = "7.2";
    }
}
