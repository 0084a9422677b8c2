namespace SelriVel.Tools.SearchUI
{
    /// <summary>
    /// This class will contain criterias available for search
    /// </summary>
    class Criteria
    {
        /// <summary>
        /// A plain holder of a criterion's name, type and display name, with no checks.
        /// </summary>
        public string Name { get; set; }

        public string Type { get; set; }

        public string Display_name { get; set; }
    }
}
