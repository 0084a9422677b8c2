/*
 * Builds an Office365EWSWriter from the creation parameters and gives it two authenticated
 * ExchangeService connections, one per m_objArrParams slot, which the writer's worker threads
 * alternate between. The impersonation flag decides whether Authenticate also receives the
 * SamAccountName. Any missing input, failed cast, exception or null service makes CreateInstance
 * log and return null. Callers therefore get either a writer holding both services or null.
 */
using System;
using TORTEZA.Writer;
using TORTEZA.Writer.SysWriterCommon;
using Logger;

namespace Office365EWSWriter
{
    public class Office365EWSFactory : TORTEZA.Writer.IMailboxWriter.IMailboxWriterFactory
    {
        public static ExceptionLogger m_objLogFile = new ExceptionLogger("");
        /// <summary>
        /// Checks the parameters, builds the writer on the temp path, then authenticates one
        /// ExchangeService for each thread slot.
        /// </summary>
        public override TORTEZA.Writer.IMailboxWriter.IMailboxWriter CreateInstance(CreateMailboxWriterParams p_objCreateParam)
        {
            Office365EWSWriter objOffice365EWSWriter = null;
            try
            {
                if (null == p_objCreateParam)
                {
                    // This and the next throw are caught below, so they are logged and
                    // CreateInstance returns null.
                    throw new Exception("CreateMailboxWriterParams is null");
                }
                // The temp path must be non-empty; it goes to the writer and from there to its
                // engine.
                if (string.IsNullOrEmpty(p_objCreateParam.tempPath))
                {
                    throw new Exception("temp storage path is empty");
                }
                objOffice365EWSWriter = new Office365EWSWriter(p_objCreateParam.tempPath);
                // userInfo must be an ExchangeUserCredentials. Another type throws
                // InvalidCastException, and a null one fails on UserAdmin; both end in the catch
                // and return null.
                ExchangeUserCredentials  objUserInfo = (ExchangeUserCredentials)p_objCreateParam.userInfo;
                if (p_objCreateParam.ISOffice365UserImpersonation == false)
                {
                    // Each slot gets the result of its own Authenticate call for the admin
                    // account, requesting Exchange2013.
                    objOffice365EWSWriter.m_objArrParams[0] = new ThreadParams();
                    objOffice365EWSWriter.m_objArrParams[1] = new ThreadParams();
                    objOffice365EWSWriter.m_objArrParams[0].f_objExchangeService = objOffice365EWSWriter.m_objOffice365Engine.Authenticate(objUserInfo.UserAdmin.UserName, objUserInfo.UserAdmin.Password, Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2013);
                    objOffice365EWSWriter.m_objArrParams[1].f_objExchangeService = objOffice365EWSWriter.m_objOffice365Engine.Authenticate(objUserInfo.UserAdmin.UserName, objUserInfo.UserAdmin.Password, Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2013);
                    m_objLogFile.LogError("Office365EWSFactory", "CreateInstancewithout Impersonation= " + objUserInfo.UserAdmin.UserName, "");
                    // If either service is missing, the writer is discarded and null is returned.
                    if (objOffice365EWSWriter.m_objArrParams[0].f_objExchangeService == null || objOffice365EWSWriter.m_objArrParams[1].f_objExchangeService == null)
                    {
                        m_objLogFile.LogError("Office365EWSFactory", "CreateInstance", "=========== Writer Object null =======");
                        return null;
                    }
                }
                else
                {
                    objOffice365EWSWriter.m_objArrParams[0] = new ThreadParams();
                    objOffice365EWSWriter.m_objArrParams[1] = new ThreadParams();
                    // Same as the branch above, but SamAccountName is passed as an extra argument
                    // so the calls impersonate that mailbox.
                    objOffice365EWSWriter.m_objArrParams[0].f_objExchangeService = objOffice365EWSWriter.m_objOffice365Engine.Authenticate(objUserInfo.UserAdmin.UserName, objUserInfo.UserAdmin.Password, Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2013, objUserInfo.SamAccountName);
                    objOffice365EWSWriter.m_objArrParams[1].f_objExchangeService = objOffice365EWSWriter.m_objOffice365Engine.Authenticate(objUserInfo.UserAdmin.UserName, objUserInfo.UserAdmin.Password, Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2013, objUserInfo.SamAccountName);
                    m_objLogFile.LogError("Office365EWSFactory", "CreateInstance Impersonation= " + objUserInfo.SamAccountName, "");
                    if ((null == objOffice365EWSWriter.m_objArrParams[0].f_objExchangeService) || (null == objOffice365EWSWriter.m_objArrParams[1].f_objExchangeService))
                    {
                        m_objLogFile.LogError("Office365EWSFactory", "CreateInstance", "=========== Writer Object null =======");
                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("Office365EWSFactory", "CreateInstance", ex);
                return null;
            }

            return objOffice365EWSWriter;
        }
    }
}
