using System;
using System.Collections.Generic;

namespace PrinoVex.ISearch
{
    public class SearchParams
    {
        /// <summary>
        /// Maps each filter category to its filter set, for example Folders to the folder
        /// conditions.
        /// </summary>
        public Dictionary<ISearch.SearchFilterItem, ISearch.Filter[]> DicFilterObj;
        public string IndexPath;
        public ISearch.SearchMode objSearchMode;
        public bool RemoveDuplicateResults;
        public ISearch.MessagingItemType itemType;
        public bool ThreadSafe;
    }

    /// <summary>
    /// Serializable so the request can cross an AppDomain or remoting boundary, like the result
    /// types.
    /// </summary>
    [Serializable]
    public class GetResultsParams
    {
        public ISearch.MessagingItemType itemType;
        /// <summary>
        /// Start offset into the current result set. It is used for paging while ConsiderPaging is
        /// true, which is the default.
        /// </summary>
        public int StartCount;
        public bool ConsiderPaging = true;
    }

    [Serializable]
    public class SearchReturnTypeParams
    {
        public List<ISearch.Result> Results = null;
        public int TotalHits = 0;
    }

    /// <summary>
    /// Shared state between the indexing workers and the code that waits for them.
    /// AllWorkerCompletedEvent starts unsignalled and resets automatically, so each Set releases
    /// one waiting thread.
    /// </summary>
    public class WorkerCounter
    {
        public System.Threading.AutoResetEvent AllWorkerCompletedEvent; // Used for End Process Signal
        public int ActiveWorkerCount = 0;          // No. of workers currently active
        public bool EnqueComplete; // All Files have been Enqueued for processing
        public bool StopIndex = false; // Declare and Set the flag to close the Index

        public WorkerCounter()
        {
            ActiveWorkerCount = 0;
            AllWorkerCompletedEvent = new System.Threading.AutoResetEvent(false);
            EnqueComplete = false;
            StopIndex = false;
        }
    }
}
