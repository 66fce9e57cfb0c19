// Namespaces the game's files import while using nothing from them yet.
namespace Jalbelio.Services
{
}

namespace Jalbelio.AdsFree
{
}

namespace Jalbelio.Tween
{
}
