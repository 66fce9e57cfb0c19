namespace AlraVex
{
    /// <summary>
    /// A tournament participant: the user or an opponent from the opponents table. isLocalPlayer
    /// marks a player who plays on this device.
    /// </summary>
    public class Player
    {
        public enum Gender
        {
            Male,
            Female
        }

        /// <summary>
        /// What belongs to the player's current game: the board they play on.
        /// </summary>
        public class GameData
        {
            public SolitaireBoardModel board;

            protected bool bundle;

            public void SetBundle(bool bundle)
            {
                this.bundle = bundle;
            }

            public bool IsBundle()
            {
                return bundle;
            }
        }

        /// <summary>
        /// The managers that follow the player's current game.
        /// </summary>
        public class Managers
        {
            public PlayerScore scoreManager;
        }

        public bool isLocalPlayer;

        public GameData gameData = new GameData();

        public Managers managers = new Managers();

        protected string firstName;
        protected string facebookId;
        protected int country;
        protected bool hasAvatar;
        protected int useCount;
        protected Gender gender;
        protected int level;

        public Player()
        {
        }

        public Player(Opponents opponent)
        {
            firstName = opponent.Name;
            facebookId = opponent.FacebookId;
            country = opponent.Country;
            hasAvatar = opponent.HasAvatar == 1;
            useCount = opponent.UseCount;
            gameData.SetBundle(opponent.Bundle == 1);
            gender = (Gender)opponent.Gender;
        }

        public string GetFirstName()
        {
            return firstName;
        }

        public void SetFirstName(string firstName)
        {
            this.firstName = firstName;
        }

        public string GetFacebookId()
        {
            return facebookId;
        }

        public void SetFacebookId(string facebookId)
        {
            this.facebookId = facebookId;
        }

        public bool HasFacebookId()
        {
            return !string.IsNullOrEmpty(facebookId);
        }

        public int GetCountry()
        {
            return country;
        }

        public void SetCountry(int country)
        {
            this.country = country;
        }

        public bool HasAvatar()
        {
            return hasAvatar;
        }

        public void SetHasAvatar(bool hasAvatar)
        {
            this.hasAvatar = hasAvatar;
        }

        public int GetUseCount()
        {
            return useCount;
        }

        public void SetUseCount(int useCount)
        {
            this.useCount = useCount;
        }

        public Gender GetGender()
        {
            return gender;
        }

        public void SetGender(Gender gender)
        {
            this.gender = gender;
        }

        /// <summary>
        /// The AI level kept for this player, as SetLevel stored it.
        /// </summary>
        public int GetLevel(bool trueLevel = true)
        {
            return level;
        }

        /// <summary>
        /// Stores the level clamped into the AutoOpponentMHModule bounds.
        /// </summary>
        public void SetLevel(int level)
        {
            this.level = new PlayerAILevelHelper().SanitizeLevel(level);
        }
    }
}
