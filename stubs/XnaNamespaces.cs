// Stand-in: empty namespaces for the XNA 4.0 assemblies (GamerServices, Net, Storage) that
// MonoGame does not ship. The game's files name them in using lines and use nothing from them.
namespace Microsoft.Xna.Framework.GamerServices { }
namespace Microsoft.Xna.Framework.Net { }
namespace Microsoft.Xna.Framework.Storage { }
