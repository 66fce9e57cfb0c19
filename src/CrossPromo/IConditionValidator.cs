/*
 * Declares a one-method contract for checks that report whether some condition holds.
 */
namespace CrossPromo
{
    public interface IConditionValidator
    {
        bool IsValid();
    }
}
