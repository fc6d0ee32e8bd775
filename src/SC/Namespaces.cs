// Namespaces that files import while nothing of theirs is used yet.

namespace Utils { }
namespace SC.Utils { }
namespace SC.IPOS { }
namespace Helpers.Msg { }
namespace Helpers.Controls { }
namespace Helpers.Cards { }
namespace SC.CurrencyExchange.Properties { }
