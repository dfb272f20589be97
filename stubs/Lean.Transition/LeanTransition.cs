// Plain stand-in for the third-party Lean.Transition package, written here: only its namespace, which
// PolygonCircleArea.cs names and uses nothing from.
namespace Lean.Transition
{
	static class LeanTransition
	{
	}
}
