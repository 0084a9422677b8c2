namespace SelriVel.Tools.SearchUI
{
    /// <summary>
    /// This enum describes the state of the controls on SearchUI  like btnSearch, btnSave and btnReset.
    /// <para><see cref="Ready"/> indicates the Search Button is Enabled to start Search.</para>
    /// <para><see cref="Running"/> indicates the Search at operation.</para>
    /// <para><see cref="Completed"/> indicates the Search is Completed Enable Save Button.</para>
    /// <para><see cref="Saved"/> indicates the Saving State of the Search.</para>
    /// <para><see cref="None"/> Initial State.</para>
    /// </summary>
    public enum enumSearchState
    {
        /// <summary>
        /// The default state is None, the zero value, before the search controls become ready.
        /// </summary>
        None,

        Ready,

        Running,

        /// <summary>
        /// In the Completed state the Save button is enabled.
        /// </summary>
        Completed,

        Saved
    }
}
