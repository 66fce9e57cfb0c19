// Namespaces the game's files import while using nothing from them.
namespace Jalbelio.Diamonds
{
}

namespace Jalbelio.PiggyBank
{
}

namespace Jalbelio.Services
{
}

namespace Jalbelio.AdsFree
{
}

namespace Jalbelio.Tween
{
}
