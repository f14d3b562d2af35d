using UnityEngine;

namespace Helpers
{
	public static class Layer
	{
		/// <summary>
		/// A mask that holds only the given layer.
		/// </summary>
		public static LayerMask InclusiveMask(int layer)
		{
			return 1 << layer;
		}
	}
}
