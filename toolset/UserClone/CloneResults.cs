namespace Melretro.SqlAdminToolset.UserClone
{
    /// <summary>
    /// The outcome of UserCloneHelper.GetCloneScript.
    /// </summary>
    public class CloneResults
    {
        /// <summary>
        /// One T-SQL batch, without GO, to run as a single command.
        /// </summary>
        public string Script { get; set; }
    }
}
