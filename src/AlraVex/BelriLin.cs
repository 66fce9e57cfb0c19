using Jalbelio.Base;

namespace AlraVex
{
    /// <summary>
    /// Base of the managers a program's start makes and leaves running on their own.
    /// </summary>
    public abstract class BelriLin : MHModel
    {
    }
}
