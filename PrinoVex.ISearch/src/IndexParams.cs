/*
 * Bundles the inputs for the parameter-object overload of ISearch.Index. It carries the positional
 * overload's values plus per-field index types, a list of searchable fields to concatenate into
 * one new field, and an attachment folder. Both flags at the end default to true, so callers who
 * leave them alone get both behaviours.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace PrinoVex.ISearch
{
    public class IndexParams
    {
        public string FilePath;
        public string FolderID;
        public string AttachFolderPath;
        public Hashtable Fields;
        public Hashtable DateFields;
        public Dictionary<String, ISearch.IndexType> FieldAndItsIndexType;
        public object Id;
        public ISearch.AttachField[] AttachmentObj;
        public WorkerCounter objWorkerCount;
        
        public bool ConcatAllSearchableFieldsIntoNewField;
        public List<String> SearchableFieldNames;

        public bool IsDeleteAttachFile = true;

        public bool IsCreate_Unsupported_Attach = true;
    }
}
