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
        /// Case-insensitive; two null IDs are equal.
        /// </summary>
        public static bool IsEqual(string firstID, string secondID)
        {
            return string.Equals(firstID, secondID, StringComparison.OrdinalIgnoreCase);
        }
    }
}
