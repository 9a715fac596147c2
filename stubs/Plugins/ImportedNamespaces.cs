// Stand-in for namespaces the game only imports (Spine and other plug-ins, CALVADOR.UI): no type in them is used.
namespace Spine { }
namespace magic { }
namespace tsf4g_tdr_csharp { }
namespace ErlandSerialization { }
namespace uCommon.Zip { }
namespace CALVADOR.UI { }
