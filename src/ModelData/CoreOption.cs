namespace MeltaZo.Encrypto.ModelData
{
    /// <summary>
    /// A choosable value with the text shown for it.
    /// </summary>
    public class CoreOption<T>
    {
        public CoreOption(T value, string text)
        {
            Value = value;
            Text = text;
        }

        public T Value { get; private set; }

        public string Text { get; private set; }

        public override string ToString()
        {
            return string.IsNullOrEmpty(Text) ? Value.ToString() : Text;
        }
    }
}
