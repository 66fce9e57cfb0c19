namespace AlraVex
{
    /// <summary>
    /// The deal of one game: the value a board's deck is shuffled from, and whether it was fixed
    /// (chosen by configuration) or picked at random.
    /// </summary>
    public class ShuffleModel
    {
        public enum ShuffleType
        {
            Random,
            Fixed
        }

        protected long value;
        protected ShuffleType shuffleType;

        public ShuffleModel(int value, bool isFixed)
        {
            this.value = value;
            shuffleType = isFixed ? ShuffleType.Fixed : ShuffleType.Random;
        }

        public long GetValue()
        {
            return value;
        }

        public ShuffleType GetShuffleType()
        {
            return shuffleType;
        }
    }
}
