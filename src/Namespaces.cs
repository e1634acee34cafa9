// Namespaces that src names only in using directives.
namespace WPE { }
namespace WPE.Connections { }
namespace Framework.Utils { }
namespace Framework.Ngui.Helper { }
namespace HT { }
namespace Protocol { }
namespace ProtoTip { }
namespace ArenaEvents { }
namespace NetEngine { }
namespace Proto { }
namespace SimpleJson { }
