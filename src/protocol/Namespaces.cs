namespace protocol { }
namespace protocol.user { }
namespace protocol.commands { }
namespace protocol.csharp.userActions { }
