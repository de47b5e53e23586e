namespace MeltaZo.Encrypto.ModelData
{
    /// <summary>
    /// One person's secret for a volume.
    /// </summary>
    public class PersonalCredential
    {
        public string Password { get; set; }
    }
}
