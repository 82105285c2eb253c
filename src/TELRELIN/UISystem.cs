namespace TELRELIN
{
    public static class UISystem
    {
        /// <summary>
        /// A plain notice with the given text, closed by its button.
        /// </summary>
        public static CommonAskWnd CreateTip(string content)
        {
            return CommonAskWnd.CreateCommonAskWnd(string.Empty, content);
        }
    }
}
