// Stand-in for the PicaVoxel voxel asset (no registry serves it): a grid of unit voxels, looked up by
// world position relative to the volume's position.
using UnityEngine;

namespace PicaVoxel
{
    public enum VoxelState : byte
    {
        Inactive,
        Active
    }

    public class Volume : MonoBehaviour
    {
        public int XSize, YSize, ZSize;
        public Voxel[] Voxels;

        public void SetVoxelAtArrayPosition(int x, int y, int z, Voxel voxel)
        {
            if (Voxels == null) Voxels = new Voxel[XSize * YSize * ZSize];
            Voxels[x + XSize * (y + YSize * z)] = voxel;
        }

        /// <summary>The voxel whose unit cell holds the point; null outside the volume.</summary>
        public Voxel? GetVoxelAtWorldPosition(Vector3 pos)
        {
            Vector3 local = pos - transform.position;
            int x = (int)System.Math.Floor(local.x), y = (int)System.Math.Floor(local.y), z = (int)System.Math.Floor(local.z);
            if (x < 0 || y < 0 || z < 0 || x >= XSize || y >= YSize || z >= ZSize || Voxels == null) return null;
            return Voxels[x + XSize * (y + YSize * z)];
        }
    }
}
