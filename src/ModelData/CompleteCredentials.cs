namespace MeltaZo.Encrypto.ModelData
{
    /// <summary>
    /// All credentials of a volume, and which of them the next operation uses.
    /// </summary>
    public class CompleteCredentials
    {
        public CompleteCredentials()
        {
            CredentialType = CredentialType.Main;
            MainCredential = new PersonalCredential();
            AdminCredential = new PersonalCredential();
            CustodialCredential1 = new PersonalCredential();
            CustodialCredential2 = new PersonalCredential();
        }

        public CredentialType CredentialType { get; set; }

        public PersonalCredential MainCredential { get; set; }

        public PersonalCredential AdminCredential { get; private set; }

        public PersonalCredential CustodialCredential1 { get; private set; }

        public PersonalCredential CustodialCredential2 { get; private set; }

        /// <summary>
        /// The password of the credential that CredentialType names (the main one by default).
        /// </summary>
        public string CurrentPassword
        {
            get
            {
                switch (CredentialType)
                {
                    case CredentialType.Admin:
                        return AdminCredential.Password;
                    case CredentialType.Custodial:
                        return CustodialCredential1.Password;
                    default:
                        return MainCredential.Password;
                }
            }
        }
    }
}
