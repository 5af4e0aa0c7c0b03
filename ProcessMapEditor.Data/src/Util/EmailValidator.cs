/*
 * Provides a lazily created shared validator that applies simple structural checks to an email
 * address: it splits at the last '@', then rejects empty parts, doubled dots and a domain that
 * begins or ends with a dot.
 */
using System;
using System.Linq;

namespace ProcessMapEditor.Data.Util
{
    public class EmailValidator
    {
        private static volatile EmailValidator _instance;
        private static readonly object InstanceLock = new object();

        /// <summary>
        /// Holds the singleton instance of this class.
        /// </summary>
        public static EmailValidator Instance
        {
            get
            {
                // Double-checked locking: the volatile field and the second null test inside the
                // lock ensure only one instance is created.
                if (_instance == null)
                {
                    lock (InstanceLock)
                    {
                        if (_instance == null)
                        {
                            _instance = new EmailValidator();
                        }
                    }
                }
                return _instance;
            }
        }

        public bool IsValid(String address)
        {
            if (string.IsNullOrEmpty(address))
            {
                return false;
            }
            int l_Index = address.LastIndexOf('@');
            // Rejects a missing '@' (-1) and an '@' at position 0, which would leave an empty
            // mailbox.
            if (l_Index <= 0)
            {
                return false;
            }
            String l_Mailbox = address.Substring(0, l_Index);
            String l_Domain = address.Substring(l_Index + 1);
            return IsDomainValid(l_Domain) && IsMailboxValid(l_Mailbox);
        }

        private bool IsMailboxValid(String mailbox)
        {
            if (String.IsNullOrEmpty(mailbox))
            {
                return false;
            }
            if (mailbox.Contains(".."))
            {
                return false;
            }
            return true;
        }

        private bool IsDomainValid(String domain)
        {
            if (String.IsNullOrEmpty(domain))
            {
                return false;
            }
            if (domain.Contains(".."))
            {
                return false;
            }
            if (domain[0] == '.')
            {
                return false;
            }
            if (domain[domain.Length - 1] == '.')
            {
                return false;
            }
            return true;
        }
    }
}
