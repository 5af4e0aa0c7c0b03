/*
 * Attaches one display text to an enum member. The text is stored as given and read back through
 * DisplayName, and a member can carry at most one.
 */
using System;

namespace Se.AlteTec.ComponentModel
{
    /// <summary>
    /// The text shown for an enum member.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class EnumDisplayNameAttribute : Attribute
    {
        private readonly string _displayName;

        public EnumDisplayNameAttribute(string displayName)
        {
            _displayName = displayName;
        }

        public string DisplayName
        {
            get { return _displayName; }
        }
    }
}
