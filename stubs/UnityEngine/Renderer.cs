// Stand-in for the Unity engine: a renderer that holds its values and draws nothing.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material heldMaterial;

		public bool enabled { get; set; } = true;
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }

		// Seen while it is enabled and its object is active: there is no camera frustum here.
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

		public Material material
		{
			get { return heldMaterial ? heldMaterial : (heldMaterial = new Material()); }
			set { heldMaterial = value; }
		}

		public Bounds bounds { get { return new Bounds(transform.position, BoundsSize()); } }

		protected virtual Vector3 BoundsSize()
		{
			return Vector3.zero;
		}
	}
}
