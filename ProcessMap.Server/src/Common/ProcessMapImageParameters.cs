using ProcessMapEditor.Data;
using Se.AlteTec;

namespace ProcessMap.Server.Common
{
    /// <summary>
    /// The query of ProcessMapImage.axd: a document type (for its icon), or the size to scale the
    /// map image to. Values that do not parse are left unset.
    /// </summary>
    public class ProcessMapImageParameters
    {
        private const string DocumentTypeKey = "DocumentType";
        private const string WidthKey = "Width";
        private const string HeightKey = "Height";
        private const string KeepProportionsKey = "KeepProportions";

        /// <param name="query">The query without its leading "?", e.g. "Width=200&amp;KeepProportions=true".</param>
        public ProcessMapImageParameters(string query)
        {
            ParameterString parameters = new ParameterString(query);
            DocumentType = EnumUtil.ParseValidEnum(typeof(DocumentTypes), parameters[DocumentTypeKey]) as DocumentTypes?;
            Width = ParseInt(parameters[WidthKey]);
            Height = ParseInt(parameters[HeightKey]);
            bool keepProportions;
            if (bool.TryParse(parameters[KeepProportionsKey], out keepProportions))
            {
                KeepProportions = keepProportions;
            }
        }

        public ProcessMapImageParameters(DocumentTypes documentType)
        {
            DocumentType = documentType;
        }

        public DocumentTypes? DocumentType { get; set; }

        public int? Width { get; set; }

        public int? Height { get; set; }

        public bool? KeepProportions { get; set; }

        /// <summary>
        /// The set values as a query (without "?") that the string constructor reads back.
        /// </summary>
        public string ToQueryParameters()
        {
            ParameterString parameters = new ParameterString();
            if (DocumentType.HasValue)
            {
                parameters.Add(DocumentTypeKey, DocumentType.Value.ToString());
            }
            if (Width.HasValue)
            {
                parameters.Add(WidthKey, Width.Value.ToString());
            }
            if (Height.HasValue)
            {
                parameters.Add(HeightKey, Height.Value.ToString());
            }
            if (KeepProportions.HasValue)
            {
                parameters.Add(KeepProportionsKey, KeepProportions.Value.ToString());
            }
            return parameters.ToString();
        }

        private static int? ParseInt(string value)
        {
            int result;
            return int.TryParse(value, out result) ? result : (int?)null;
        }
    }
}
