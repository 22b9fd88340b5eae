/*
 * Marks a generated vertex as static, or as carrying no flag.
 */
namespace Pelsara.Splines.MeshGeneration {
    public enum VertexFlag {
        None,
        Static
    }
}
