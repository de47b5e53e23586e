namespace MeltaZo.Encrypto.ModelData
{
    /// <summary>
    /// Whether the licence offers a credential type, and whether it is active.
    /// </summary>
    public class CredentialItem
    {
        public CredentialItem(CredentialType type, bool allowed, bool active)
        {
            Type = type;
            Allowed = allowed;
            Active = active;
        }

        public CredentialType Type { get; private set; }

        public bool Allowed { get; private set; }

        public bool Active { get; private set; }
    }
}
