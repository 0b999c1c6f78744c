namespace BELNEZA.Geometry {
    /// <summary>
    /// The namespace's placeholder: three AI commands import it, and nothing of it is in this part.
    /// </summary>
    internal static class GeometryNamespace {
    }
}
