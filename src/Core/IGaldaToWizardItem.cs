namespace MeltaZo.Encrypto.Configuration.Core
{
    /// <summary>
    /// IGaldaToWizardItem
    /// </summary>
    public interface IGaldaToWizardItem
    {
        /// <summary>
        /// Title shown in the wizard header.
        /// </summary>
        string HeaderTitle { get; }
    }
}
