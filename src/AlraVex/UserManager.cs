namespace AlraVex
{
    /// <summary>
    /// The user of this device: their player and what they have paid so far.
    /// </summary>
    public class UserManager
    {
        public Player userPlayer;

        public PayingStatus UserPayingStatus { get; set; }

        public UserManager()
        {
            userPlayer = new Player();
            userPlayer.isLocalPlayer = true;
            UserPayingStatus = PayingStatus.nonPayer;
        }
    }
}
