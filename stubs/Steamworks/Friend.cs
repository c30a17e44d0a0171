// Stand-in for Facepunch.Steamworks' Friend: a Steam user, known here by name.
namespace Steamworks
{
	public struct Friend
	{
		public string Name { get; private set; }

		internal Friend(string name)
		{
			Name = name;
		}
	}
}
