namespace BriviNex.BaseLib.ComponentModel.Internal
{
    /// <summary>
    /// Names of the properties that design-time editors look up on the edited component or its site.
    /// </summary>
    public static class SitePropertyNames
    {
        public const string ServerDescriptor = "ServerDescriptor";

        /// <summary>
        /// The property of the build site that names the machine (Visual Studio 2013 and earlier).
        /// </summary>
        public const string MachineName = "Machine Name";

        public const string Location = "Location";
        public const string ServerClass = "ServerClass";
        public const string ObjectId = "ObjectId";
        public const string CategoryId = "CategoryId";
        public const string AECategoryId = "AECategoryId";
        public const string NodeDescriptor = "NodeDescriptor";
        public const string DANodeDescriptor = "DANodeDescriptor";
    }
}
