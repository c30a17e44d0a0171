// Stand-in for Rewired's InputAction: one named action of the input configuration.
namespace Rewired
{
	public class InputAction
	{
		public int id { get; private set; }
		public string name { get; private set; }

		internal InputAction(int id, string name)
		{
			this.id = id;
			this.name = name;
		}
	}
}
