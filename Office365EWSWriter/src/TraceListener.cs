using Logger;

namespace Office365EWSWriter
{
    public class TraceListener : Microsoft.Exchange.WebServices.Data.ITraceListener
    {
        #region ITraceListener Members

        /// <summary>
        /// Method to Trace the EWS Request and Respnse Messages 
        /// </summary>
        /// <param name="traceType"></param>
        /// <param name="traceMessage"></param>
        public void Trace(string traceType, string traceMessage)
        {
            CreateXMLTextFile(traceType, traceMessage.ToString());
        }

        private void CreateXMLTextFile(string fileName, string traceContent)
        {
            try
            {
                System.IO.File.WriteAllText(fileName + ".txt", traceContent);
            }
            catch
            {
                // Already opened or Concurrency Issues. 
                try
                {
                    System.IO.File.WriteAllText(fileName + ".txt", traceContent);
                }
                catch
                {
                    // Tracing must not fail the traced call.
                }
            }
        }
        #endregion
    }
}
