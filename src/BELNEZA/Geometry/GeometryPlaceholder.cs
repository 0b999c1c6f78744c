namespace BELNEZA.Geometry {
    /// <summary>
    /// Three AICommand files import BELNEZA.Geometry but use nothing from it; a namespace exists
    /// only while it holds a type.
    /// </summary>
    internal static class GeometryPlaceholder {
    }
}
