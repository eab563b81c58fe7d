namespace TeldaLor
{
    /// <summary>
    /// A prompt for ACAUtility.PromptHigh: the text to speak and its category, which is not spoken.
    /// </summary>
    public class MessageTTS
    {
        public MessageTTS(string text, string category)
        {
            Text = text;
            Category = category;
        }

        public string Text { get; private set; }

        public string Category { get; private set; }
    }
}
