/*
 * Checks a mailbox user against the directory for an Exchange export, or against Office 365, for a
 * caller that passes a ValidateUserParam. A constructor stores the credentials in the field for
 * the export kind. ValidateUser then picks its path from ExportOptionView.ExpAs and records the
 * outcome in shared GeneralSettings state and in the parameter. Finally it signals the parameter's
 * wait handle so a waiting caller can resume.
 */
using TORTEZA.ADExchangeManager;
using TORTEZA.Writer.SysWriterCommon;
using Logger;
using ExportModule.Settings;
using System;

namespace ExportModule.Presenter
{
    class UserValidationControlPresenter
    {
        /// <summary>
        /// Static, so every constructor call replaces the logger shared by all presenters.
        /// </summary>
        public static ExceptionLogger m_objLogFile;
        private ADOperations f_ADOperations = new ADOperations();
        public ExchangeUserCredentials m_objExchangeUserCredentials;

        //ENH_O365EXPORT
        public ExchangeUserCredentials m_objO365UserCredentials;
        private ExchangeUserCredentials m_objExchUserCredentials;

        private ExportAs exportAs;
        public string emailAddress = string.Empty;
        public UserValidationControlPresenter(ExchangeUserCredentials m_objExchangeUserCredentials)
        {
            this.m_objExchangeUserCredentials = m_objExchangeUserCredentials;
            m_objLogFile = new ExceptionLogger("UserValidationControlPresenter");
        }

        //ENH_O365EXPORT
        public UserValidationControlPresenter(ExchangeUserCredentials m_objExchUserCredentials, ExportAs exportAs)
        {
            // Only one credential field is filled and the other stays null, so ValidateUser works
            // only when ExportOptionView.ExpAs matches the kind given here.
            if (exportAs == ExportAs.EXCHANGE)
            {
                this.m_objExchangeUserCredentials = m_objExchUserCredentials;
            }
            else
            {
                this.m_objO365UserCredentials = m_objExchUserCredentials;
            }
            this.exportAs = exportAs;
            m_objLogFile = new ExceptionLogger("UserValidationControlPresenter");
        }

        public void ValidateUser(object p_objParam)
        {
            bool blUserFound = false;

            string SAMACCOUNTNAME = "";
            // The cast happens before the try, so a wrong argument type throws without signalling
            // m_objDone.
            ValidateUserParam objValidateUserParam = (ValidateUserParam)p_objParam;
            if (ExportOptionView.ExpAs == ExportAs.EXCHANGE)
            {

                SAMACCOUNTNAME = m_objExchangeUserCredentials.SamAccountName;
            }
            else if (ExportOptionView.ExpAs == ExportAs.Office365)
            {
                // If the Office 365 credentials cannot be read, the account name stays empty and
                // validation continues with it.
                try
                {
                    SAMACCOUNTNAME = m_objO365UserCredentials.SamAccountName;
                }
                catch (Exception)
                {
                }
            }
            try
            {
                //ENH_O365EXPORT
                if (ExportOptionView.ExpAs == ExportAs.EXCHANGE)
                {

                    // Saved because SearchUser takes the credentials by ref and may change them;
                    // the admin user name is put back afterwards.
                    string strdomainusername = m_objExchangeUserCredentials.UserAdmin.UserName;
                    blUserFound = f_ADOperations.SearchUser(ref m_objExchangeUserCredentials, m_objExchangeUserCredentials.SearchInSubDomain);
                    if (!(String.IsNullOrEmpty(m_objExchangeUserCredentials.UserSMTPAdd)))
                    {
                        // Writes the resolved address into the mailbox table row given by
                        // m_RowIndex.
                        GeneralSettings.m_dtMailboxInfo.Rows[objValidateUserParam.m_RowIndex]["User SMTP Address"] = m_objExchangeUserCredentials.UserSMTPAdd;
                    }
                    m_objExchangeUserCredentials.UserAdmin.UserName = strdomainusername;


                }
                else if (ExportOptionView.ExpAs == ExportAs.Office365)
                {
                    blUserFound = f_ADOperations.ValidateOffice365EmailID(SAMACCOUNTNAME, m_objO365UserCredentials.UserAdmin.UserName, m_objO365UserCredentials.UserAdmin.Password, GeneralSettings.m_UseImpersonationO365);
                    // Read after validation from the same ADOperations instance.
                    emailAddress = f_ADOperations.GetTokenInfo();

                    if (ExportOptionView.ExpAs == ExportAs.Office365)
                    {
                        // Keeps the first validated Office 365 credentials globally; later
                        // successes don't replace them.
                        if (blUserFound && GeneralSettings.m_objO365UserCredentials == null)
                        {
                            GeneralSettings.m_objO365UserCredentials = m_objO365UserCredentials;
                        }

                    }
                }


            }
            catch (Exception ex)
            {
                m_objLogFile.LogDebug("UserValidationControlPresenter", "ValidateUser", ex);
            }
            finally
            {
                // Runs even after an exception, so a failed lookup counts as not found and a
                // waiting caller is released.
                GeneralSettings.m_bIsMailboxNameInvalid = !blUserFound;
                objValidateUserParam.m_blResult = blUserFound;
                if (objValidateUserParam.m_objDone != null)
                {
                    objValidateUserParam.m_objDone.Set();
                }
            }
        }
    }
}
