// Stand-in for Unity's attributes: markers the game puts on its classes and members; they do nothing here.
using System;

namespace UnityEngine
{
	public sealed class HideInInspector : Attribute { }
	public sealed class ExecuteInEditMode : Attribute { }
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
