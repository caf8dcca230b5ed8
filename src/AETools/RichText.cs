namespace AETools {
    public static class RichText {
        /// <summary>
        /// Wraps text in a Unity rich-text tag: style "color:silver" gives &lt;color=silver&gt;text&lt;/color&gt;.
        /// </summary>
        public static string RichString(string text, string style) {
            var parts = style.Split(':');
            return "<" + parts[0] + "=" + parts[1] + ">" + text + "</" + parts[0] + ">";
        }
    }
}
