// Core/Game.cs imports these namespaces although it uses nothing from them yet; C# knows a
// namespace only through a type declared in it.

namespace MMO.Client.Unity.Tasks
{
	internal static class NamespaceAnchor
	{
	}
}

namespace MMO.Client.Unity.World.Rules
{
	internal static class NamespaceAnchor
	{
	}
}
