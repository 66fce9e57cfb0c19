// The namespace of the game's localizations. The main menu takes it in; the strings themselves are
// served by Language.Get, so nothing of it is used.
namespace Jalbelio.Localizations
{
}
