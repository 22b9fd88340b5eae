// Stand-in for Unity's UnityEngine.BoneWeight (engine: not rebuilt; plain data).
namespace UnityEngine
{
    public struct BoneWeight
    {
        public int boneIndex0, boneIndex1, boneIndex2, boneIndex3;
        public float weight0, weight1, weight2, weight3;
    }
}
