// Namespaces that first-commit files import and from which they use nothing yet: they stand here,
// empty, so that the imports compile.
namespace Global { }
namespace NetRpcLib.Wcf { }
namespace ElteNoPublic.Wizard { }
namespace ElteNoWPF.Dialogs { }
namespace Zalrevel.SerialConfig { }
namespace UnifiedLogLib { }
