// Stand-in for the Node Editor Framework: the game's nodes override Node.NodeGUI as "protected internal", as they did when the framework shared their assembly.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Assembly-CSharp")]
