// Stand-ins for namespaces that src/ only names in `using` lines, with no type from them used:
// ProtocolBuffer and GameDB (Panel_Ads, Panel_BasicDailyReward, Panel_BattleBuff,
// Panel_BattleInfo), Gamenet (Packet_Auth, Packet_AuthFB, Packet_AdvanceDaily), Shared (ReinforceWindow),
// SimpleJson (Packet_SellItem, Packet_SetAutoSellItem) and Fennevel.Mass (BaseSkill).
// A `using` of a namespace that no referenced assembly holds fails to compile, and a namespace with no type is not
// written into an assembly, so each one holds a single internal, empty marker class that nothing can use.
namespace ProtocolBuffer { internal static class NamespaceMarker { } }
namespace GameDB { internal static class NamespaceMarker { } }
namespace Gamenet { internal static class NamespaceMarker { } }
namespace Shared { internal static class NamespaceMarker { } }
namespace SimpleJson { internal static class NamespaceMarker { } }
namespace Fennevel.Mass { internal static class NamespaceMarker { } }
