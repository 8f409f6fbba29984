// Stands in for the TRS.Platform plugin: the project only has `using TRS.Platform;`,
// and a namespace needs one type to exist.
namespace TRS.Platform
{
	// Placeholder so the namespace exists; nothing uses it.
	internal static class PlatformPlaceholder
	{
	}
}
