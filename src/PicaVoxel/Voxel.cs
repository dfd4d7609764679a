using UnityEngine;

namespace PicaVoxel
{
	// Voxel structure to fit a single voxel in 6 bytes.
	// Not the nicest way to structure and define this data, but fast to produce results.
	[System.Serializable]
	public struct Voxel
	{
		/// <summary>
		/// One byte each: state, value, then red, green, blue, alpha.
		/// </summary>
		public const int BYTE_SIZE = 6;

		public VoxelState State;
		public byte Value;
		public Color32 Color;

		public Voxel( byte[] bytes )
		{
			// Any other length gives an inactive black voxel with value 128 instead of throwing.
			if(bytes.Length != BYTE_SIZE)
			{
				State = VoxelState.Inactive;
                Value = 128;
				Color = UnityEngine.Color.black;
				return;
			}

			State = (VoxelState)bytes[0];
            Value = bytes [1];
			Color = new Color32( bytes[2], bytes[3], bytes[4], bytes[5] );
		}

		public bool Active
		{
			get
			{
				return State == VoxelState.Active;
			}
		}

		/// <summary>
		/// Same layout the byte constructor reads.
		/// </summary>
		public byte[] ToBytes()
		{
			var bytes = new byte[BYTE_SIZE];

			bytes[0] = ( byte )State;
			bytes[1] = Value;
			bytes[2] = Color.r;
			bytes[3] = Color.g;
			bytes[4] = Color.b;
			bytes[5] = Color.a;

			return bytes;
		}
	}
}
