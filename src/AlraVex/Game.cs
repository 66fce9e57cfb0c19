using Jalbelio.Base;
using Jalbelio.Events;

namespace AlraVex
{
    /// <summary>
    /// Controller of a game round. It provides itself at Start; EndGame ends the round with its
    /// result, and UserForfeit ends it as a forfeit.
    /// </summary>
    public class Game : MHBehaviour
    {
        void Start()
        {
            base.Start();
            eventBus.Publish(new StickyChannel.ProviderRequestAsync<Game>(this));
        }

        /// <summary>
        /// Announces the stop, then the result, then the stop itself.
        /// </summary>
        public void EndGame(IEndGameResult result)
        {
            eventBus.Publish(new GameChannel.BeforeStopGame());
            eventBus.Publish(new GameChannel.TheGameHasFinished(result));
            eventBus.Publish(new GameChannel.StopGame());
        }

        public void UserForfeit()
        {
            EndGame(new EndGameResult(ResultType.Forfeit));
        }
    }
}
