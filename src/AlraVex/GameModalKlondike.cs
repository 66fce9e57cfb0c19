using Jalbelio.Base;
using Jalbelio.Modals;

namespace AlraVex
{
    /// <summary>
    /// Base of the game modals that hold solitaire boards: keeps the modal's view model.
    /// </summary>
    public class GameModalKlondike : MHBehaviour
    {
        protected ModalViewModel myModalView;
    }
}
