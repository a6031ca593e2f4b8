public static partial class Library_SpriteStudio
{
    /// <summary>
    /// テクスチャのラップ方法
    /// </summary>
    public enum KindWrapTexture
    {
        /// <summary>
        /// Value 0, so a default-initialized KindWrapTexture is CLAMP.
        /// </summary>
        CLAMP,
        REPEAT,
        MIRROR,
    }
}
