// Namespaces that the page names and no class of this site fills yet.
namespace FT.Entities
{
}

namespace FT.TradingBL.AdminBL
{
}

namespace FT.TradingBL.UserBL
{
}

namespace Depository
{
}
