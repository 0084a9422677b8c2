// Stand-in for Microsoft.Exchange.WebServices.Data.ExchangeService (the EWS managed API and the
// Office 365 mailbox server behind it, which can't be had here). Every request checks the OAuth
// token against those issued by the sign-in stand-in (TORTEZA.ADExchangeManager.ADOperations) and
// works on the local mailbox store (MailboxStore.cs); the Url is not used.
using System;
using System.Collections.Generic;
using System.Linq;
using TORTEZA.ADExchangeManager;

namespace Microsoft.Exchange.WebServices.Data
{
    public enum ExchangeVersion { Exchange2007_SP1, Exchange2010, Exchange2010_SP1, Exchange2010_SP2, Exchange2013, Exchange2013_SP1 }

    public enum ConnectingIdType { PrincipalName, SID, SmtpAddress }

    [Flags]
    public enum TraceFlags { None = 0, EwsRequest = 1, EwsResponse = 2 }

    public enum WellKnownFolderName { MsgFolderRoot, Calendar, Contacts, Tasks }

    public interface ITraceListener
    {
        void Trace(string traceType, string traceMessage);
    }

    public abstract class ExchangeCredentials
    {
    }

    public class OAuthCredentials : ExchangeCredentials
    {
        public OAuthCredentials(string token)
        {
            Token = token;
        }

        public string Token { get; private set; }
    }

    public class ImpersonatedUserId
    {
        /// <summary>
        /// The id type is dropped in this stub, whereas the EWS class keeps it as IdType;
        /// OpenMailbox passes only Id to FindAccount.
        /// </summary>
        public ImpersonatedUserId(ConnectingIdType idType, string id)
        {
            Id = id;
        }

        public string Id { get; private set; }
    }

    public class ExchangeService
    {
        /// <summary>
        /// The requested version is not kept in this stub, whereas the EWS class exposes it as
        /// RequestedServerVersion.
        /// </summary>
        public ExchangeService(ExchangeVersion requestedServerVersion)
        {
        }

        /// <summary>
        /// Setting TraceEnabled or TraceFlags writes no trace in this stub, and Timeout is never
        /// applied, whereas the EWS class traces requests and responses when enabled.
        /// </summary>
        public bool TraceEnabled { get; set; }
        public bool EnableScpLookup { get; set; }
        public Uri Url { get; set; }
        public ExchangeCredentials Credentials { get; set; }
        public ImpersonatedUserId ImpersonatedUserId { get; set; }
        public int Timeout { get; set; }
        public TraceFlags TraceFlags { get; set; }

        /// <summary>
        /// The direct subfolders of parentFolderId that match searchFilter, at most view.PageSize.
        /// </summary>
        public FindFoldersResults FindFolders(FolderId parentFolderId, SearchFilter searchFilter, FolderView view)
        {
            Mailbox mailbox = OpenMailbox();
            lock (mailbox)
            {
                mailbox.GetFolder(parentFolderId);
                FindFoldersResults results = new FindFoldersResults();
                foreach (Folder folder in mailbox.Folders.Where(f => f.ParentFolderId != null && f.ParentFolderId.Equals(parentFolderId) && searchFilter.Matches(f)).Take(view.PageSize))
                {
                    results.Folders.Add(folder.CopyFor(this));
                }
                return results;
            }
        }

        public void MoveItems(IEnumerable<ItemId> itemIds, FolderId destinationFolderId)
        {
            Mailbox mailbox = OpenMailbox();
            lock (mailbox)
            {
                mailbox.GetFolder(destinationFolderId);
                foreach (ItemId itemId in itemIds)
                {
                    Item item = mailbox.GetItem(itemId);
                    // The item keeps the same ItemId here, whereas on an Exchange server a moved
                    // item gets a new id and MoveItems returns a response for each item.
                    item.ParentFolderId = destinationFolderId;
                    MailboxStore.SaveItem(mailbox, item);
                }
            }
        }

        /// <summary>
        /// The mailbox a request works on: the token's own, or the impersonated one.
        /// </summary>
        internal Mailbox OpenMailbox()
        {
            OAuthCredentials credentials = Credentials as OAuthCredentials;
            DirectoryAccount account = ADOperations.AccountOfToken(credentials == null ? null : credentials.Token);
            if (account == null)
            {
                throw new ServiceRequestException("The request failed. The remote server returned an error: (401) Unauthorized.");
            }
            if (ImpersonatedUserId == null)
            {
                return MailboxStore.Open(account.m_strSmtp);
            }
            if (!account.m_blCanImpersonate)
            {
                throw new ServiceResponseException("The account does not have permission to impersonate the requested user.");
            }
            DirectoryAccount target = ADOperations.FindAccount(ImpersonatedUserId.Id);
            if (target == null)
            {
                throw new ServiceResponseException("The impersonation principal name is invalid.");
            }
            return MailboxStore.Open(target.m_strSmtp);
        }
    }
}
