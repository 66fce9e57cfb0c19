namespace CrossPromo
{
    /// <summary>
    /// The text of the banner zone a click landed on, as XPromoChannel.LogEvent reports it.
    /// </summary>
    public class ZoneTextPressed
    {
        public string text;

        public ZoneTextPressed(string text)
        {
            this.text = text;
        }

        public override string ToString()
        {
            return text;
        }
    }
}
