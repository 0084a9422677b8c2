// Stand-in for TORTEZA.ADExchangeManager.ADOperations (the Office 365 sign-in through MSAL and the
// Active Directory lookup, which can't be had here). It checks users against a small accounts file
// (setting "O365AccountsFile", default O365Accounts.txt beside the program; one account a line:
// smtp|password|samAccountName|impersonation yes/no) and issues MSAL AuthenticationResults whose
// access tokens the EWS stand-in (stubs/EWS) accepts until they expire.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using Logger;
using Microsoft.Identity.Client;
using TORTEZA.Writer.SysWriterCommon;

namespace TORTEZA.ADExchangeManager
{
    public class ADOperations
    {
        #region - Declaration -
        public static ExceptionLogger m_objLogFile = new ExceptionLogger("ADOperations");
        public static Dictionary<string, AuthenticationResult> accountMapping = new Dictionary<string, AuthenticationResult>(StringComparer.OrdinalIgnoreCase);
        public static Dictionary<string, string> tokenMapping = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private static readonly TimeSpan m_TokenLifetime = TimeSpan.FromHours(1);
        private static readonly string[] m_strScopes = { "https://outlook.office365.com/EWS.AccessAsUser.All" };
        private string m_strSignedInUser = string.Empty;
        #endregion

        #region - Member Functions -
        /// <summary>
        /// Directory lookup of p_objCredentials.SamAccountName, signed in as UserAdmin; fills UserSMTPAdd.
        /// </summary>
        public bool SearchUser(ref ExchangeUserCredentials p_objCredentials, bool p_blSearchInSubDomain)
        {
            try
            {
                DirectoryAccount l_objAdmin = FindAccount(p_objCredentials.UserAdmin.UserName);
                if (l_objAdmin == null || l_objAdmin.m_strPassword != p_objCredentials.UserAdmin.Password)
                {
                    return false;
                }
                DirectoryAccount l_objUser = FindAccount(p_objCredentials.SamAccountName);
                if (l_objUser == null)
                {
                    return false;
                }
                p_objCredentials.UserSMTPAdd = l_objUser.m_strSmtp;
                return true;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("ADOperations", "SearchUser", ex);
                return false;
            }
        }

        /// <summary>
        /// Signs in p_strAdminUser (fills accountMapping / tokenMapping) and checks that it may open
        /// the mailbox p_strMailbox: its own, or any existing one when impersonating with the right to.
        /// </summary>
        public bool ValidateOffice365EmailID(string p_strMailbox, string p_strAdminUser, string p_strAdminPassword, bool p_blUseImpersonation)
        {
            try
            {
                DirectoryAccount l_objAdmin = FindAccount(p_strAdminUser);
                if (l_objAdmin == null || string.IsNullOrEmpty(p_strAdminPassword) || l_objAdmin.m_strPassword != p_strAdminPassword)
                {
                    return false;
                }
                IssueToken(p_strAdminUser, l_objAdmin);
                m_strSignedInUser = l_objAdmin.m_strSmtp;
                DirectoryAccount l_objMailbox = FindAccount(p_strMailbox);
                if (l_objMailbox == null)
                {
                    return false;
                }
                return p_blUseImpersonation ? l_objAdmin.m_blCanImpersonate : l_objMailbox.m_strSmtp == l_objAdmin.m_strSmtp;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("ADOperations", "ValidateOffice365EmailID", ex);
                return false;
            }
        }

        /// <summary>
        /// The e-mail address of the account last signed in by this instance.
        /// </summary>
        public string GetTokenInfo()
        {
            return m_strSignedInUser;
        }

        /// <summary>
        /// Issues a new token for a user signed in before (the silent refresh).
        /// </summary>
        public static bool RefreshToken(string p_strUserId)
        {
            try
            {
                DirectoryAccount l_objAccount = FindAccount(p_strUserId);
                lock (accountMapping)
                {
                    if (l_objAccount == null || !accountMapping.ContainsKey(p_strUserId))
                    {
                        return false;
                    }
                }
                IssueToken(p_strUserId, l_objAccount);
                return true;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("ADOperations", "RefreshToken", ex);
                return false;
            }
        }

        /// <summary>
        /// The account an unexpired issued token belongs to, or null.
        /// </summary>
        internal static DirectoryAccount AccountOfToken(string p_strToken)
        {
            lock (accountMapping)
            {
                foreach (KeyValuePair<string, AuthenticationResult> l_objPair in accountMapping)
                {
                    if (!string.IsNullOrEmpty(p_strToken) && l_objPair.Value.AccessToken == p_strToken && l_objPair.Value.ExpiresOn > DateTimeOffset.Now)
                    {
                        return FindAccount(l_objPair.Key);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The account whose SMTP address or SAM account name (also as DOMAIN\name) is p_strName, or null.
        /// </summary>
        internal static DirectoryAccount FindAccount(string p_strName)
        {
            if (string.IsNullOrEmpty(p_strName))
            {
                return null;
            }
            string l_strFile = ConfigurationManager.AppSettings["O365AccountsFile"];
            l_strFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, string.IsNullOrEmpty(l_strFile) ? "O365Accounts.txt" : l_strFile);
            foreach (string l_strLine in File.ReadAllLines(l_strFile))
            {
                string[] l_strFields = l_strLine.Split('|');
                if (l_strLine.StartsWith("#") || l_strFields.Length < 4)
                {
                    continue;
                }
                if (string.Equals(l_strFields[0].Trim(), p_strName.Trim(), StringComparison.OrdinalIgnoreCase) || string.Equals(l_strFields[2].Trim(), p_strName.Substring(p_strName.LastIndexOf('\\') + 1).Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    return new DirectoryAccount { m_strSmtp = l_strFields[0].Trim(), m_strPassword = l_strFields[1], m_blCanImpersonate = l_strFields[3].Trim().Equals("yes", StringComparison.OrdinalIgnoreCase) };
                }
            }
            return null;
        }

        private static void IssueToken(string p_strUserId, DirectoryAccount p_objAccount)
        {
            DateTimeOffset l_dtExpiresOn = DateTimeOffset.Now.Add(m_TokenLifetime);
            string l_strToken = Convert.ToBase64String(Guid.NewGuid().ToByteArray()) + Convert.ToBase64String(Guid.NewGuid().ToByteArray());
            AuthenticationResult l_objResult = new AuthenticationResult(l_strToken, false, p_objAccount.m_strSmtp, l_dtExpiresOn, l_dtExpiresOn, "local", null, null, m_strScopes, Guid.NewGuid());
            lock (accountMapping)
            {
                accountMapping[p_strUserId] = l_objResult;
                tokenMapping[p_strUserId] = l_strToken;
            }
        }
        #endregion
    }

    /// <summary>
    /// One line of the accounts file.
    /// </summary>
    internal class DirectoryAccount
    {
        public string m_strSmtp;
        public string m_strPassword;
        public bool m_blCanImpersonate;
    }
}
