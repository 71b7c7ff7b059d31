/// <summary>
/// Picks the image encoding for loading from the gallery; PNG is 0 and so the default.
/// </summary>
public enum IOSGallaeryLoadImageFormat
{
    PNG = 0,
    JPEG = 1
}
