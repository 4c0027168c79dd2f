using System;

namespace DORROTEC.SPHistorianClient.Models {
    /// <summary>
    /// A runtime value update to write into the current historian data tables.
    /// </summary>
    public sealed record HistorianDataValue
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HistorianDataValue"/> class.
        /// </summary>
        /// <param name="TagName">The tag name to update.</param>
        /// <param name="TimestampUtc">The timestamp to assign in UTC.</param>
        /// <param name="NumericValue">The numeric value to write for analog or discrete tags.</param>
        /// <param name="StringValue">The string value to write for string tags.</param>
        /// <param name="Quality">The combined store-forward quality byte.</param>
        /// <param name="QualityDetail">The store-forward quality detail mask.</param>
        public HistorianDataValue(
            string TagName,
            DateTime TimestampUtc,
            double? NumericValue,
            string StringValue,
            ushort Quality = 0xC0,
            uint QualityDetail = 0) {
            // Each argument is copied to its init-only property, the same way a positional record
            // would do it. Callers can therefore use "with" expressions to change one field and
            // keep the rest, and record equality compares all six values.
            this.TagName = TagName;
            this.TimestampUtc = TimestampUtc;
            this.NumericValue = NumericValue;
            // A value may carry a numeric value, a string value, or both. Nothing here checks that
            // the value matches the tag type.
            this.StringValue = StringValue;
            this.Quality = Quality;
            this.QualityDetail = QualityDetail;
        }

        /// <summary>
        /// Gets the tag name.
        /// </summary>
        public string TagName {get; init;}

        /// <summary>
        /// Gets the timestamp in UTC.
        /// </summary>
        public DateTime TimestampUtc {get; init;}

        /// <summary>
        /// Gets the numeric value for analog or discrete runtime updates.
        /// </summary>
        public double? NumericValue {get; init;}

        /// <summary>
        /// Gets the string value for string runtime updates.
        /// </summary>
        public string StringValue {get; init;}

        /// <summary>
        /// Gets the combined store-forward quality byte.
        /// </summary>
        public ushort Quality {get; init;}

        /// <summary>
        /// Gets the store-forward quality detail mask.
        /// </summary>
        public uint QualityDetail {get; init;}

        /// <summary>
        /// Deconstructs the value update into its components.
        /// </summary>
        public void Deconstruct(
            out string TagName,
            out DateTime TimestampUtc,
            out double? NumericValue,
            out string StringValue,
            out ushort Quality,
            out uint QualityDetail) {
            // The out parameters follow the same order as the constructor parameters, so
            // positional patterns and tuple deconstruction line up with construction. If a
            // parameter is reordered or added in one place, it must change in the other as well.
            TagName = this.TagName;
            TimestampUtc = this.TimestampUtc;
            NumericValue = this.NumericValue;
            StringValue = this.StringValue;
            Quality = this.Quality;
            QualityDetail = this.QualityDetail;
        }
    }
}
