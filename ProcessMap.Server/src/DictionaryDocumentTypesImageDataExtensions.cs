/*
 * Collects at most one image per document type from uploaded files, preferring PNG, then GIF, then
 * JPG. AddImage checks the file name and data, maps the name part to a DocumentTypes value, and
 * then adds or replaces the dictionary entry. It returns whether the dictionary took the image,
 * and returns false on null or empty input.
 */
namespace ProcessMap.Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using Se.AlteTec;
    using Server.Common;
    using ProcessMapEditor.Data;

    public static class DictionaryDocumentTypesImageDataExtensions
    {
        public static bool AddImage(this Dictionary<DocumentTypes, ImageData> dict, string filename, byte[] image)
        {
            if (string.IsNullOrEmpty(filename))
            {
                return false;
            }

            if (image == null || image.Length == 0)
            {
                return false;
            }

            // Parse documenttype and extension from filename
            var match = Regex.Match(filename, @"^(?<DocumentTypeName>[^\.]+)\.(?<Extension>[^\.]+)$");
            if (!match.Success)
            {
                return false;
            }

            var documentTypeName = match.Groups["DocumentTypeName"].Value;
            var documentType = EnumUtil.ParseValidEnum(typeof(DocumentTypes), documentTypeName) as DocumentTypes?;
            if (!documentType.HasValue)
            {
                return false;
            }

            // Ok we can have it

            var imageData = new ImageData();
            string extension = match.Groups["Extension"].Value.ToLower();
            // Only these three extensions are accepted, after lowercasing. JPG therefore becomes
            // image/jpg, and jpeg is rejected.
            switch (extension)
            {
                case "png":
                case "jpg":
                case "gif":
                    break;
                default:
                    return false;
            }

            imageData.ContentType = "image/" + extension;

            if (dict.ContainsKey(documentType.Value))
            {
                var existing = dict[documentType.Value];

                int newPrio = OrderOfDocumentContentTypes.IndexOf(imageData.ContentType);
                int oldPrio = OrderOfDocumentContentTypes.IndexOf(existing.ContentType);

                // A lower index in OrderOfDocumentContentTypes wins. With a GIF stored (index 1),
                // a PNG (index 0) replaces it; a second PNG or a JPG (index 2) is refused and the
                // method returns false.
                if (newPrio > -1 && newPrio < oldPrio)
                {
                    dict.Remove(documentType.Value);
                }
                else
                {
                    return false;
                }
            }

            imageData.Data = image;
            dict.Add(documentType.Value, imageData);
            return true;
        }

        /// <summary>
        /// Preference order used by AddImage: earlier entries win over later ones.
        /// </summary>
        public readonly static List<string> OrderOfDocumentContentTypes = new List<string> { "image/png", "image/gif", "image/jpg" };
    }
}
