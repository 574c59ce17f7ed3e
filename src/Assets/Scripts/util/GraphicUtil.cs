namespace Assets.Scripts.util
{
    public static class GraphicUtil
    {
        /// <summary>
        /// Wraps text in a rich-text colour tag; hex includes the '#', e.g. "#06B3CC".
        /// </summary>
        public static string ColorText(string text, string hex)
        {
            return "<color=" + hex + ">" + text + "</color>";
        }
    }
}
