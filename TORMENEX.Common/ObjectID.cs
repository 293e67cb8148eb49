using System;

namespace TORMENEX.Common
{
    /// <summary>
    /// String identifiers of domain models. New IDs hold no '_', which marks predefined presets.
    /// </summary>
    public static class ObjectID
    {
        public static string GenerateNewID()
        {
            return Guid.NewGuid().ToString("N");
        }

        public static bool IsEmpty(string id)
        {
            return string.IsNullOrEmpty(id);
        }

        /// <summary>
        /// ID from a given value: a Guid in any form becomes the form GenerateNewID gives, any other
        /// text stays as it is, and null stays null.
        /// </summary>
        public static string Create(string value)
        {
            Guid guid;
            return Guid.TryParse(value, out guid) ? guid.ToString("N") : value;
        }

        /// <summary>
        /// Case-insensitive; two null IDs are equal.
        /// </summary>
        public static bool IsEqual(string firstID, string secondID)
        {
            return string.Equals(firstID, secondID, StringComparison.OrdinalIgnoreCase);
        }
    }
}
